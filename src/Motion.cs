/*
 * Gives an NGUI widget a fading trail. Awake copies the object's sprite, either UI2DSprite or
 * UISprite as is2DSprite selects, into four invisible child widgets. While the object is away from
 * its starting local position, Update fades in one copy every 0.2 s in rotation. Once it returns,
 * all copies fade out together.
 */
using UnityEngine;

public class Motion : MonoBehaviour 
{

	public bool is2DSprite = false;
	
	private UI2DSprite sprite2D;
	private UISprite sprite;
	
	private float updateFrameRate = 0.2f;
	
	private Vector3 orgPos;
	
	/// <summary>
	/// Sets how many trail copies there are, and through drawTails, each copy's target opacity.
	/// </summary>
	private int max = 4;
	
	private GameObject[] tails;
	
	private float lastChange = 0.0f;
	
	public bool isActive = false;
	
	public float delta = 0.0f;
	
	private Vector3 prePos;
	
	private int index = 0;
	
	void Awake()
	{
		// is2DSprite has to be set before Awake, since it decides which sprite component is read
		// and copied.
		tails = new GameObject[max];
		
		if(is2DSprite)
			sprite2D = GetComponent<UI2DSprite>();
		else
			sprite = GetComponent<UISprite>();
		
		for(int i = 0 ; i < tails.Length; i++)
		{
			if(is2DSprite)
			{
				UI2DSprite sprite = NGUITools.AddWidget<UI2DSprite>(gameObject);
				tails[i] = sprite.gameObject;
				
				tails[i].transform.parent = this.transform;
				// Each copy is shifted -delta·i along x. delta is read once here, so its default
				// of 0 stacks all copies on the object.
				tails[i].transform.localPosition = new Vector3(-delta*i, 0, 0);
				tails[i].transform.localEulerAngles = Vector3.zero;
				tails[i].transform.localScale = Vector3.one;
				
				tails[i].name =transform.name+"_tail"+i;
				
				sprite.sprite2D = sprite2D.sprite2D;
				sprite.width  = sprite2D.width;
				sprite.height = sprite2D.height;
				// Copies start invisible at depth 2 and are only ever changed through TweenAlpha.
				sprite.alpha  = 0;
				sprite.depth  = 2 ;
			}
			else
			{
				UISprite sprite = NGUITools.AddWidget<UISprite>(gameObject);
				tails[i] = sprite.gameObject;
				
				tails[i].transform.parent = this.transform;
				tails[i].transform.localPosition = new Vector3(-delta*i, 0, 0);
				tails[i].transform.localEulerAngles = Vector3.zero;
				tails[i].transform.localScale = Vector3.one;
				
				tails[i].name =transform.name+"_tail"+i;
				
				sprite.atlas = this.sprite.atlas;
				sprite.spriteName = this.sprite.spriteName;
				sprite.MakePixelPerfect();
				sprite.alpha = 0;
				sprite.depth = 2;
			}
		}
		isActive = false;
		
		prePos = transform.localPosition;
		// The rest position captured here is what Update later compares against.
		orgPos = transform.localPosition;
	}
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// Unity's Vector3 comparison tolerates tiny differences, so only a real move counts as
		// leaving the rest position.
		if(transform.localPosition != orgPos)
		{
			isActive = true;
			if (Time.time - lastChange > updateFrameRate)
			{
				drawTails(transform.localPosition);
				lastChange = Time.time;
			}
		}else{
			// The isActive guard makes the fade-out start once per return instead of every frame.
			if(isActive)
			{
				undrawTails();
				
			}
		}
	}
	
	void drawTails(Vector3 curPos)
	{
		// The target alpha is 0.1 × (4 − index): slot 0 fades to 0.4 and slot 3 to 0.1, each over
		// 0.2 s.
		TweenAlpha.Begin(tails[index], 0.2f, 0.1f*(max-index));								
		
		index++;
		if(index > max-1)
			index = 0;
		
		curPos = prePos;
	}
	
	public void undrawTails()
	{
		isActive = false;
		
		disableTails();
	}
	
	void disableTails()
	{
		for(int i = 0; i < tails.Length; i++)
		{			
			TweenAlpha.Begin(tails[i], 0.2f, 0.0f);
		}
	}
}
