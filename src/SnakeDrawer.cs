/*
 * Renders a snake body from a list of positions with Vectrosity lines. On its first call drawSnake
 * builds the line and a row of sprite parts, using a null widths array as the signal. On every
 * call it copies the positions in and either draws the line with a color gradient or spaces the
 * parts along it. phase grows by 0.01 per call so the colors cycle. Start must run first because
 * it creates snakePoints; drawSpecialSnake rebuilds a separate death line, and clearSnake destroys
 * both lines and their canvases.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;

public class SnakeDrawer : MonoBehaviour {
	public GameObject snakePartPrefab;

	VectorLine snake, snakeDeath;
	List<Vector3> snakePoints;
	float[] widths;
	Color[] colors;
	public Material deathMaterial;
	public Material capMaterial;
	public Texture2D cap;

	List<GameObject> snakeParts = new List<GameObject>();
	List<GameObject> snakeDeathParts = new List<GameObject>();

	public Material snakeMaterial;

	float frequency = 0.1f;

	bool lineMode, deathSprite;

	bool colorful = true;

	public Transform snakeTrans;
	public Transform snakeDeathTrans;
	float phase = 0f;

	bool firstDeath = true;

	public bool bounced = false;

	public void initSpecialSnake(){
		// The static flag means the end cap is registered only once, however many drawers call
		// this.
		if (!SceneManager.isSetEndCapSnake) {
			SceneManager.isSetEndCapSnake = true;
			VectorLine.SetEndCap ("RoundedEndDeath", EndCap.Mirror, capMaterial, cap);
		}
		snakeDeath = new VectorLine ("SnakeDeath", new Vector3[0], deathMaterial, 5f, LineType.Continuous, Joins.Weld);
		snakeDeath.continuousTexture = true;
		snakeDeath.endCap = "RoundedEndDeath";
	}

	public void drawSpecialSnake(List<Vector3> history, List<Vector3> normal, float angle) {

		// A new death line is made on every call, destroying any line already held in snakeDeath.
		VectorLine.Destroy(ref snakeDeath);
		snakeDeath = new VectorLine("SnakeDeath", normal, deathMaterial, 5f, LineType.Continuous, Joins.Weld);
		snakeDeath.continuousTexture = true;
		snakeDeath.endCap = "RoundedEndDeath";

		// Gives one width per line segment, so n points get n-1 widths. It also sets the shared
		// widths field, so calling this before the first drawSnake makes drawSnake skip building
		// the line and parts.
		createWidths(normal.Count-1);
		snakeDeath.SetWidths(widths);
		snakeDeath.smoothWidth = true;
		snakeDeath.points3.Clear();
		snakeDeath.points3.AddRange(normal);
		Color[] colors = makeColorGradient(frequency, frequency, frequency, phase, phase + 2, phase + 4,-1,-1,normal.Count-1);
		snakeDeath.SetColors(colors);
		snakeDeath.smoothColor = true;
		snakeDeath.Draw3D();
		drawFallingpPartSnake (angle, colors);
	}

	List<Vector3> decreaseLines(List<Vector3> history, int ratio){
		List<Vector3> h = new List<Vector3>();
		for (int i = 0; i<history.Count; i++){
			if (i % ratio == 0)
				h.Add (history[i]);
		}
		return h;
	}

	void drawFallingpPartSnake(float angle, Color[] colors) {
		for (int i = 0; i < snakeParts.Count; i++) {
			Snake s = snakeParts [i].GetComponent<Snake> ();
			s.Init (angle);
		}
	}

	/// <summary>
	/// Emptying and redrawing the death line hides it before the normal snake is drawn.
	/// </summary>
	void resetDeath(){
		if (snakeDeath != null) {
			snakeDeath.points3.Clear ();
			snakeDeath.Draw3D ();
		}
	}

	/// <summary>
	/// Averages consecutive differences for i from index-count/2+1 up to index+count/2-1, skipping
	/// any i that is not above 0 or is past the end; for count 4 and index 10 it averages the steps
	/// ending at 9, 10 and 11.
	/// </summary>
	Vector3 averageDir(List<Vector3> directions, int count, int index){
		Vector3 d = Vector3.zero;
		int q = 0;
		for (int i = index - count/2 + 1; i<index + count/2; i++){
			if (i > 0 && i < directions.Count){
				q++;
				d += directions[i] - directions[i-1];
			}
		}
		return d / q;
	}

	List<CircleCollider2D> snakeColliders;

	void disableColliders(bool flag){
		foreach (CircleCollider2D c in snakeColliders){
			c.enabled = !flag;
		}
	}

	public void drawSnake(List<Vector3> history) {

		resetDeath ();

		// widths stays null only until createWidths first runs, so this block builds the line and
		// parts once.
		if (widths == null) {
			snakePoints.Clear ();
			snakePoints.AddRange (history);
			snake = new VectorLine ("Snake", snakePoints, null, 2f, LineType.Continuous, Joins.Fill);
			snake.continuousTexture = true;


			createWidths (history.Count-1);

			print (snake.points3.Count);
			print (widths.Length);

			snake.SetWidths (widths);
			snake.smoothWidth = true;

			// Only the last five parts get colliders; with 3 positions divider is -2, so every
			// part gets one.
			int divider = history.Count - 5;

			snakeColliders = new List<CircleCollider2D> ();

			for (int i = 0; i < history.Count; i++) {
				GameObject snakePart = (GameObject)Instantiate (snakePartPrefab);
				snakePart.transform.parent = snakeTrans;
				// Parts grow with their index: with 20 positions the first is scaled by 0.0085 and
				// the last by 0.17.
				snakePart.transform.localScale *= (float)(i + 1) / history.Count * 0.17f;
				if (i >= divider) {
					snakePart.AddComponent<CircleCollider2D> ();
					snakeColliders.Add (snakePart.GetComponent<CircleCollider2D> ());
				}
				
				snakeParts.Add (snakePart);
			}
		}

		// Colliders are enabled only while bounced is true.
		disableColliders (!bounced);

		snake.points3.Clear ();
		snake.points3.AddRange (history);

		Color[] colors;

		if (lineMode) {
			snake.endCap = "RoundedEnd";
			if (colorful) {
				colors = makeColorGradient2 (frequency, frequency, frequency, phase, phase + 2, phase + 4, -1, -1, history.Count - 1);
				snake.SetColors (colors);
				phase += 0.01f;
			}
			else{
				snake.color = Color.grey;
			}

			snake.smoothColor = true;
			snake.Draw3D ();
		} else {
			snake.SetDistances ();
			float length = snake.GetLength ();
			// Part i sits at distance (i+1)*d, so the last part lands at the line's full length
			// and none sits at its start; alpha i / count leaves part 0 fully transparent.
			float d = length / snakeParts.Count;

			colors = makeColorGradient (frequency, frequency, frequency, phase, phase + 2, phase + 4, -1, -1, snakeParts.Count);

			phase += 0.01f;

			for (int i = 0; i < snakeParts.Count; i++) {
				snakeParts [i].transform.position = snake.GetPoint3D ((i + 1) * d);
				SpriteRenderer sr = snakeParts [i].GetComponent<Snake> ().sprite;
				Color c = colors [i];
				sr.color = new Color (c.r, c.g, c.b, (float)i / snakeParts.Count);
			}
		}
	}

	public void createWidths(int size){
		widths = new float[size];
		colors = new Color[size];
		float width = RoadManager.unitsToPixels (0.15f);
		for (int i = 0; i < size; i++) {
			// Widths taper from 0.05 of the base width at index 0 to just under 1.05 at the end;
			// with size 10, index 9 gets 0.95.
			widths [i] = width * ((float)i / size + 0.05f);
			colors [i] = new Color (1f, 1f, 1f, 0);
		}
	}

	Color[] makeColorGradient(float frequency1, float frequency2, float frequency3,
		float phase1, float phase2, float phase3,
		int center, int width, int len)
	{
		// A value of -1 picks the defaults. With center 128 and width 127, each channel stays
		// between 1 and 255 before dividing by 255, and the +2 and +4 phase offsets shift the
		// three sine waves apart. At i = 0 and phase 0, red is sin(0)*127+128 = 128, about 0.5.
		if (center == -1)
			center = 128;
		if (width == -1)
			width = 127;
		if (len == -1)
			len = 50;
		Color[] result = new Color[len];
		for (int i = 0; i < len; ++i) {

			float red = Mathf.Sin(frequency1*i + phase1) * width + center;
			float grn = Mathf.Sin(frequency2*i + phase2) * width + center;
			float blu = Mathf.Sin(frequency3*i + phase3) * width + center;
			result[i] = new Color(red / 255f, grn / 255f, blu / 255f);
		}
		return result;
	}

	Color[] makeColorGradient2(float frequency1, float frequency2, float frequency3,
		float phase1, float phase2, float phase3,
		int center, int width, int len)
	{
		if (center == -1)
			center = 128;
		if (width == -1)
			width = 127;
		if (len == -1)
			len = 50;
		Color[] result = new Color[len];
		for (int i = 0; i < len; ++i) {

			float red = Mathf.Sin(frequency1*i + phase1) * width + center;
			float grn = Mathf.Sin(frequency2*i + phase2) * width + center;
			float blu = Mathf.Sin(frequency3*i + phase3) * width + center;
			// Alpha rises as i / len, from 0 at the first point to (len-1)/len at the last;
			// otherwise this matches makeColorGradient.
			result[i] = new Color(red / 255f, grn / 255f, blu / 255f, (float)i / len);
		}
		return result;
	}

	void Start(){
		snakePoints = new List<Vector3> ();
	}

	public void clearSnake(){
		VectorLine.Destroy (ref snake);
		VectorLine.Destroy (ref snakeDeath);
		Destroy (VectorLine.canvas3D.gameObject);
		Destroy (VectorLine.canvas.gameObject);
	}
}
