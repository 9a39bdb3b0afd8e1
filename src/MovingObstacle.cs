/*
 * Drives one reusable obstacle that can take any ObstacleType. Callers set the type (and level,
 * for text) and may call move or rotate, then call init. init enables the matching collider and
 * visual, sizes it, starts a ping-pong tween if moving, and resets every per-type child so only
 * the chosen one shows. Update then animates the chosen type each frame, reading RoadManager for
 * the player position and whether the run is active. It pauses and resumes the tween as the run
 * stops and starts. OnDespawned clears motion, transform and tweens, and sets initialized to
 * false, so Update does nothing until init runs again.
 */
using System;
using UnityEngine;

public class MovingObstacle : MonoBehaviour
{
	public bool rotating;

	public bool moving;

	private float moveDelta = 0.2f;

	private float speed = 1f;

	private bool needsInit;

	private LTDescr ltd;

	private bool cancelled;

	private SpriteRenderer sr;

	private float lastChange;

	private float updateDuration = 0.2f;

	private float updateDurationBar = 0.1f;

	private float updateDurationSquare = 0.07f;

	private float updateDurationCircleSquare = 0.05f;

	private bool initialized;

	private ObstacleType obstacleType;

	/// <summary>
	/// Compared against the quality level in Update. A quality level of 0 turns off the per-frame
	/// colour, cube and bar switching.
	/// </summary>
	private static int ENABLE_ANIM_SWITCH_COLOR = 1;

	private BoxCollider2D boxCollider;

	private CircleCollider2D circleCollider;

	private PolygonCollider2D polygonCollider;

	public GameObject disc;

	public GameObject eleDisc;

	public GameObject[] bars;

	public GameObject triangle;

	public GameObject rectangle;

	public GameObject[] squares;

	public GameObject pinwheel;

	private GameObject[] columnsCubeBig;

	private GameObject[] columns;

	private int[] targetIndexColumns;

	private int[] currentIndexColumns;

	public SpriteRenderer[] simplesquares;

	private Vector3[] scaleSquares;

	public Sprite[] simpleSquareSprites;

	public SpriteRenderer shard;

	public SpriteRenderer shardCool;

	public GameObject shardTail;

	public GameObject shardGO;

	public GameObject levelUp;

	private int level;

	public TextMesh levelText;

	public SpriteRenderer textBG;

	public GameObject[] roundRect;

	public GameObject[] roundRect2;

	private int index;

	private int animationlevel = 2;

	/// <summary>
	/// Target scale for SimpleSquare, recomputed from the player distance every
	/// updateDurationSquare seconds.
	/// </summary>
	private float scaleMulti;

	/// <summary>
	/// Holds the initial local scale for Rectangle and RoundRectangle, but the spawn position for
	/// Shard and Lighting.
	/// </summary>
	private Vector3 origin;

	private int adder = 1;

	private bool showOnce;

	private void Awake()
	{
	}

	public ObstacleType getType()
	{
		return obstacleType;
	}

	public void setLevel(int lev)
	{
		level = lev;
	}

	public void setType(ObstacleType oType)
	{
		obstacleType = oType;
	}

	public void rotate()
	{
		rotating = true;
	}

	/// <summary>
	/// Only records the distance; the tween starts in init, so call this before init.
	/// </summary>
	public void move(float d)
	{
		moving = true;
		moveDelta = d;
		needsInit = true;
	}

	private void OnDespawned()
	{
		moving = false;
		rotating = false;
		base.transform.localEulerAngles = Vector3.zero;
		base.transform.position = Vector3.zero;
		if (ltd != null)
		{
			ltd.cancel();
		}
		iTween.Stop(base.gameObject);
		initialized = false;
	}

	/// <summary>
	/// Needs the type set first, and the level too for Text, because both are read here. All three
	/// collider components must exist on the object, since each is disabled before one is
	/// re-enabled.
	/// </summary>
	public void init()
	{
		sr = base.gameObject.GetComponent<SpriteRenderer>();
		boxCollider = base.gameObject.GetComponent<BoxCollider2D>();
		circleCollider = base.gameObject.GetComponent<CircleCollider2D>();
		polygonCollider = base.gameObject.GetComponent<PolygonCollider2D>();
		disableColliders();
		sr.enabled = true;
		sr.sprite = null;
		switch (obstacleType)
		{
		case ObstacleType.Text:
			boxCollider.enabled = true;
			levelUp.SetActive(true);
			textBG.gameObject.SetActive(false);
			boxCollider.size = new Vector3(3.8f, 0.6f);
			sr.sprite = null;
			levelText.text = level.ToString();
			break;
		case ObstacleType.Bar:
			boxCollider.enabled = true;
			boxCollider.size = new Vector3(0.84f, 0.64f);
			break;
		case ObstacleType.Rectangle:
		{
			origin = base.transform.localScale;
			// Y scale is replaced by X so the caps are not stretched; the original Y becomes the
			// length. With origin.y = 2 the collider height is 1.646*2-0.146 = 3.146, the caps sit
			// at ±1.53, and the middle piece scales to 19.07.
			base.transform.localScale = new Vector3(origin.x, origin.x, 1f);
			boxCollider.enabled = true;
			boxCollider.size = new Vector2(0.8f, 1.646f * origin.y - 0.146f);
			roundRect2[0].transform.localPosition = new Vector3(0f, 0.82f * origin.y - 0.11f, 0f);
			roundRect2[2].transform.localPosition = new Vector3(0f, -(0.82f * origin.y - 0.11f), 0f);
			roundRect2[1].transform.localScale = new Vector3(1f, 12.51f * origin.y - 5.95f, 1f);
			sr.sprite = null;
			break;
		}
		case ObstacleType.Square:
			boxCollider.enabled = true;
			boxCollider.size = Vector2.one * 0.8f;
			break;
		case ObstacleType.Triangle:
			polygonCollider.enabled = true;
			triangle.SetActive(true);
			break;
		case ObstacleType.Disc:
			circleCollider.enabled = true;
			disc.SetActive(true);
			break;
		case ObstacleType.ElectricDisc:
			circleCollider.enabled = true;
			eleDisc.SetActive(true);
			break;
		case ObstacleType.YellowCube:
			boxCollider.enabled = true;
			boxCollider.size = base.transform.localScale * 0.9f;
			sr.sprite = null;
			break;
		case ObstacleType.YellowCubeBig:
			boxCollider.enabled = true;
			boxCollider.size = base.transform.localScale * 2.1f;
			sr.sprite = null;
			break;
		case ObstacleType.PinWheel:
			boxCollider.enabled = true;
			boxCollider.size = new Vector2(1.8f, 0.3f);
			pinwheel.SetActive(true);
			break;
		case ObstacleType.SimpleSquare:
			boxCollider.enabled = true;
			boxCollider.size = Vector2.one * 0.78f;
			sr.sprite = null;
			index = 2;
			base.transform.localScale = Vector3.one;
			break;
		case ObstacleType.Shard:
			origin = base.transform.position;
			boxCollider.size = Vector2.one * 0.3f;
			boxCollider.enabled = true;
			sr.sprite = null;
			break;
		case ObstacleType.Lighting:
			origin = base.transform.position;
			boxCollider.enabled = false;
			break;
		case ObstacleType.RoundRectangle:
		{
			origin = base.transform.localScale;
			// Same trick as Rectangle with other constants: origin.y = 2 gives collider height
			// 2.01, caps at ±0.76 and middle scale 3.88.
			base.transform.localScale = new Vector3(origin.x, origin.x, 1f);
			boxCollider.enabled = true;
			boxCollider.size = new Vector2(0.8f, 0.755f * origin.y + 0.5f);
			roundRect[0].transform.localPosition = new Vector3(0f, 0.38f * origin.y, 0f);
			roundRect[2].transform.localPosition = new Vector3(0f, -0.38f * origin.y, 0f);
			roundRect[1].transform.localScale = new Vector3(1f, 5.75f * origin.y - 7.62f, 1f);
			sr.sprite = null;
			break;
		}
		}
		if (moving)
		{
			cancelled = false;
			// With speed 1 and a delta of 0.2, each leg of the local-right ping-pong takes 0.2
			// seconds; the sign of delta only picks the direction.
			float duration = Mathf.Abs(moveDelta) / speed;
			Vector3 target = base.transform.localPosition + moveDelta * base.transform.right;
			iTween.MoveTo(base.gameObject, iTween.Hash("position", target, "time", duration, "looptype", iTween.LoopType.pingPong, "islocal", true, "easetype", iTween.EaseType.linear));
		}
		// Each reset is passed whether it matches the current type, so the matching child is shown
		// and every other one is hidden. Those with null or empty references are skipped.
		resetText(obstacleType.Equals(ObstacleType.Text));
		resetPinWheel(obstacleType.Equals(ObstacleType.PinWheel));
		resetDisc(obstacleType.Equals(ObstacleType.Disc));
		resetElectricDisc(obstacleType.Equals(ObstacleType.ElectricDisc));
		resetTriangle(obstacleType.Equals(ObstacleType.Triangle));
		resetRectangle(obstacleType.Equals(ObstacleType.Rectangle));
		resetShard(obstacleType.Equals(ObstacleType.Shard));
		resetRoundRectangle(obstacleType.Equals(ObstacleType.RoundRectangle));
		resetYellowCube(obstacleType.Equals(ObstacleType.YellowCube));
		resetYellowCubeBig(obstacleType.Equals(ObstacleType.YellowCubeBig));
		resetVolumnBar(obstacleType.Equals(ObstacleType.Bar));
		resetSquare(obstacleType.Equals(ObstacleType.Square));
		resetSimpleSquare(obstacleType.Equals(ObstacleType.SimpleSquare));
		initialized = true;
	}

	private void disableColliders()
	{
		boxCollider.enabled = false;
		circleCollider.enabled = false;
		polygonCollider.enabled = false;
	}

	private void Update()
	{
		if (!initialized)
		{
			return;
		}
		if (obstacleType.Equals(ObstacleType.Bar))
		{
			if (animationlevel >= ENABLE_ANIM_SWITCH_COLOR)
			{
				if (Time.time - lastChange > updateDurationBar)
				{
					bars[index].SetActive(false);
					// Maps a volume value of 0–10 onto bars 0–7, so bars needs eight entries. For
					// example, 5 gives floor(3.5) = 3. The clamp covers values outside that range.
					index = Mathf.Clamp(Mathf.FloorToInt(BandVolume.instance.value / 10f * 7f), 0, 7);
					lastChange = Time.time;
					bars[index].SetActive(true);
				}
			}
			else
			{
				bars[0].SetActive(true);
			}
		}
		else if (obstacleType.Equals(ObstacleType.Square))
		{
			if (animationlevel >= ENABLE_ANIM_SWITCH_COLOR && Time.time - lastChange > updateDuration)
			{
				squares[index].SetActive(false);
				// The integer Range excludes 10, giving 0–9, so squares needs ten entries.
				index = UnityEngine.Random.Range(0, 10);
				lastChange = Time.time;
				squares[index].SetActive(true);
			}
		}
		else if (obstacleType.Equals(ObstacleType.YellowCube))
		{
			// At low quality this still runs once after each reset, so the cells are drawn in
			// their bottom position.
			if (animationlevel >= ENABLE_ANIM_SWITCH_COLOR || !showOnce)
			{
				if (Time.time - lastChange > updateDurationCircleSquare)
				{
					showOnce = true;
					lastChange = Time.time;
					int rowsPerColumn = 7;
					// Each of the six columns has seven cells stored at column*7+row. The lit cell
					// steps one row per tick toward a random target row, and a new target is
					// picked when it arrives.
					for (int i = 0; i < 6; i++)
					{
						columns[i * rowsPerColumn + currentIndexColumns[i]].SetActive(false);
						if (currentIndexColumns[i] < targetIndexColumns[i])
						{
							currentIndexColumns[i]++;
						}
						else if (currentIndexColumns[i] == targetIndexColumns[i])
						{
							targetIndexColumns[i] = UnityEngine.Random.Range(0, rowsPerColumn);
						}
						else if (currentIndexColumns[i] > targetIndexColumns[i])
						{
							currentIndexColumns[i]--;
						}
						// At low quality every column shows its bottom cell instead of the moving
						// one; showOnce lets this run once per spawn.
						columns[i * rowsPerColumn + ((animationlevel >= ENABLE_ANIM_SWITCH_COLOR) ? currentIndexColumns[i] : 0)].SetActive(true);
					}
				}
			}
		}
		else if (obstacleType.Equals(ObstacleType.YellowCubeBig))
		{
			if (animationlevel >= ENABLE_ANIM_SWITCH_COLOR || !showOnce)
			{
				if (Time.time - lastChange > updateDurationCircleSquare)
				{
					showOnce = true;
					lastChange = Time.time;
					int rowsPerColumn = 7;
					for (int j = 0; j < 6; j++)
					{
						for (int k = 0; k < 4; k++)
						{
							// Four faces of 42 cells each. The cell for face k, column j and row r
							// is at k*42 + j*7 + r, and all four faces mirror the same row.
							columnsCubeBig[k * currentIndexColumns.Length + j * rowsPerColumn + currentIndexColumns[j]].SetActive(false);
						}
						if (currentIndexColumns[j] < targetIndexColumns[j])
						{
							currentIndexColumns[j]++;
						}
						else if (currentIndexColumns[j] == targetIndexColumns[j])
						{
							targetIndexColumns[j] = UnityEngine.Random.Range(0, rowsPerColumn);
						}
						else if (currentIndexColumns[j] > targetIndexColumns[j])
						{
							currentIndexColumns[j]--;
						}
						for (int l = 0; l < 4; l++)
						{
							columnsCubeBig[l * currentIndexColumns.Length + j * rowsPerColumn + ((animationlevel >= ENABLE_ANIM_SWITCH_COLOR) ? currentIndexColumns[j] : 0)].SetActive(true);
						}
					}
				}
			}
		}
		else if (obstacleType.Equals(ObstacleType.SimpleSquare))
		{
			if (Time.time - lastChange > updateDurationSquare)
			{
				lastChange = Time.time;
				float distance = Vector3.Distance(base.transform.position, RoadManager.instance.player.position);
				// Farther from the player means bigger: 6 units gives 2, and the scale is held
				// between 1 and 4.
				scaleMulti = Mathf.Clamp(distance / 3f, 1f, 4f);
			}
			base.transform.localScale = Vector3.Lerp(base.transform.localScale, Vector3.one * scaleMulti, Time.deltaTime * 3f);
			// Children shrink by 0.01 per frame and snap back to 1 at 0.1, which increments index.
			// A child sitting at exactly 1 only starts shrinking when index is at least 2, and it
			// then takes one from index. This staggers the rings.
			for (int m = 0; m < simplesquares.Length; m++)
			{
				if (simplesquares[m].transform.localScale.x == 1f)
				{
					if (index < 2)
					{
						continue;
					}
					index--;
				}
				simplesquares[m].transform.localScale -= new Vector3(0.01f, 0.01f, 0f);
				if (simplesquares[m].transform.localScale.x <= 0.1)
				{
					simplesquares[m].transform.localScale = new Vector3(1f, 1f, 0f);
					index++;
					adder++;
					if (adder >= 2)
					{
						adder = 0;
					}
				}
			}
		}
		else if (obstacleType.Equals(ObstacleType.Lighting))
		{
			Vector3 direction = base.transform.position - RoadManager.instance.player.position;
			// atan alone cannot tell opposite directions apart, so 180 is added when x is
			// negative. It yields NaN only when both components are 0, which is treated as 0. For
			// example, a direction of (0,1) gives 90-90 = 0.
			float angle = Mathf.Rad2Deg * Mathf.Atan(direction.y / direction.x) - 90f;
			if (float.IsNaN(angle))
			{
				angle = 0f;
			}
			if (direction.x < 0f)
			{
				angle += 180f;
			}
			base.transform.localEulerAngles = new Vector3(0f, 0f, angle);
			base.transform.localScale = Vector3.one;
			float distance = Vector3.Distance(base.transform.position, RoadManager.instance.player.position);
			// Within 4 units the sprite fades from magenta toward white; at 2 units it is halfway.
			float closeness = Mathf.Clamp(1f - distance / 4f, 0f, 1f);
			sr.color = Color.Lerp(new Color(1f, 0f, 1f), Color.white, closeness);
		}
		else if (obstacleType.Equals(ObstacleType.Shard))
		{
			float distance = Vector3.Distance(origin, RoadManager.instance.player.position);
			// As the player gets within 4 units, the shard sprite fades in and the cool sprite
			// fades out by the same amount.
			float t = Mathf.Clamp(1f - distance / 4f, 0f, 1f);
			shard.color = new Color(shard.color.r, shard.color.g, shard.color.b, Mathf.Lerp(0f, 1f, t));
			shardCool.color = new Color(shardCool.color.r, shardCool.color.g, shardCool.color.b, Mathf.Lerp(1f, 0f, t));
			Vector3 target;
			float tailRange = 4f;
			if (distance < tailRange)
			{
				shardTail.SetActive(true);
				target = RoadManager.instance.player.position;
			}
			else
			{
				shardTail.SetActive(false);
				target = origin;
			}
			Vector3 offset = base.transform.position - target;
			float angle = Mathf.Rad2Deg * Mathf.Atan(offset.y / offset.x) - 90f;
			if (float.IsNaN(angle))
			{
				angle = 0f;
			}
			if (offset.x < 0f)
			{
				angle += 180f;
			}
			if (RoadManager.instance.Running)
			{
				// Steps 0.05 units per frame toward the player while within range, and otherwise
				// back toward the spawn point, facing the target. It only moves while the run is
				// active.
				base.transform.position -= 0.05f * offset.normalized;
				base.transform.localEulerAngles = new Vector3(0f, 0f, angle);
			}
		}
		if (rotating && RoadManager.instance.Running)
		{
			int rotationSpeed;
			switch (obstacleType)
			{
			case ObstacleType.ElectricDisc:
				rotationSpeed = 300;
				break;
			case ObstacleType.PinWheel:
				rotationSpeed = 400;
				break;
			default:
				rotationSpeed = 100;
				break;
			}
			// The speed is in degrees per second, so the spin is frame-rate independent.
			base.transform.localEulerAngles += new Vector3(0f, 0f, Time.deltaTime * rotationSpeed);
		}
		// Pause is issued every frame while stopped; cancelled records it, so Resume is called
		// once when the run restarts.
		if (!RoadManager.instance.Running && moving)
		{
			iTween.Pause(base.gameObject);
			cancelled = true;
		}
		if (RoadManager.instance.Running && cancelled)
		{
			iTween.Resume(base.gameObject);
			cancelled = false;
		}
	}

	private void Start()
	{
		animationlevel = QualitySettings.GetQualityLevel();
	}

	private int nfmod(int a, int b)
	{
		return a - b * Mathf.FloorToInt(a / b);
	}

	/// <summary>
	/// Walks children two levels deep (column, then cell), so the hierarchy must hold 42 cells.
	/// Only the first six index entries are used by Update.
	/// </summary>
	private void resetYellowCube(bool flag)
	{
		if (flag)
		{
			showOnce = false;
			columns = new GameObject[42];
			targetIndexColumns = new int[columns.Length];
			currentIndexColumns = new int[columns.Length];
			int count = 0;
			foreach (Transform column in base.transform)
			{
				foreach (Transform cell in column)
				{
					columns[count] = cell.gameObject;
					columns[count].SetActive(false);
					count++;
				}
			}
		}
	}

	private void resetSimpleSquare(bool flag)
	{
		if (flag)
		{
			index = 2;
			adder = 1;
		}
		if (simplesquares.Length > 0 && simplesquares[0] != null)
		{
			for (int i = 0; i < simplesquares.Length; i++)
			{
				simplesquares[i].gameObject.SetActive(flag);
				if (i > 0)
				{
					// The first two children start at full size and each later one is 0.15
					// smaller: 1, 1, 0.85, 0.7 and so on.
					simplesquares[i].transform.localScale = new Vector3(1f - (i - 1) * 0.15f, 1f - (i - 1) * 0.15f, 0f);
				}
				else
				{
					simplesquares[i].transform.localScale = new Vector3(1f, 1f, 0f);
				}
			}
		}
	}

	private void resetPinWheel(bool flag)
	{
		if (pinwheel != null)
		{
			pinwheel.SetActive(flag);
		}
	}

	private void resetText(bool flag)
	{
		if (levelUp != null)
		{
			levelUp.SetActive(flag);
		}
	}

	private void resetYellowCubeBig(bool flag)
	{
		if (flag)
		{
			showOnce = false;
			columnsCubeBig = new GameObject[168];
			int count = 0;
			// Three levels deep (face, column, cell), filling all 168 slots in the order Update
			// indexes them.
			foreach (Transform face in base.transform)
			{
				foreach (Transform column in face)
				{
					foreach (Transform cell in column)
					{
						columnsCubeBig[count] = cell.gameObject;
						columnsCubeBig[count].SetActive(false);
						count++;
					}
				}
			}
			targetIndexColumns = new int[42];
			currentIndexColumns = new int[42];
		}
	}

	private void resetVolumnBar(bool flag)
	{
		if (bars.Length > 0 && bars[0] != null)
		{
			// Turns the shared parent on or off; all bars start hidden, and Update lights one.
			bars[0].transform.parent.gameObject.SetActive(flag);
			if (flag)
			{
				for (int i = 0; i < bars.Length; i++)
				{
					bars[i].SetActive(false);
				}
			}
		}
	}

	private void resetSquare(bool flag)
	{
		if (squares.Length > 0 && squares[0] != null)
		{
			squares[0].transform.parent.gameObject.SetActive(flag);
		}
	}

	private void resetDisc(bool flag)
	{
		if (disc != null)
		{
			disc.SetActive(flag);
		}
	}

	private void resetElectricDisc(bool flag)
	{
		if (eleDisc != null)
		{
			eleDisc.SetActive(flag);
		}
	}

	private void resetTriangle(bool flag)
	{
		if (triangle != null)
		{
			triangle.SetActive(flag);
		}
	}

	private void resetRectangle(bool flag)
	{
		if (roundRect2.Length > 0 && roundRect2[0] != null)
		{
			roundRect2[0].transform.parent.gameObject.SetActive(flag);
		}
	}

	private void resetShard(bool flag)
	{
		if (shardGO != null)
		{
			shardGO.SetActive(flag);
		}
	}

	private void resetRoundRectangle(bool flag)
	{
		if (roundRect.Length > 0 && roundRect[0] != null)
		{
			roundRect[0].transform.parent.gameObject.SetActive(flag);
		}
	}

	public void effectText()
	{
		if (textBG != null)
		{
			textBG.gameObject.SetActive(true);
		}
	}
}
