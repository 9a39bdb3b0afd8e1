/*
 * Shows a colored point sprite. Init picks the sprite for the color type and restores full
 * opacity. FadeOut fades it out from 0.1 s on and deactivates the object after 1 s for reuse, and
 * OnEnable clears isDead.
 */
using UnityEngine;

public class MusicScale : MonoBehaviour 
{
	public SpriteRenderer sprite1;
	
	public ScoreColorPointType color;
	
	public Sprite[] colorSprites;
	
	private float updateDuration = 0.1f;
	
	private float maxScale  = 0.5f;
	private float minScale = 0.3f;
	private float lastChange = 0f;
	
	private bool isDead = false;
	
	void OnEnable()
	{
		isDead = false;
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void Init(ScoreColorPointType color)
	{
		this.color = color;
		
		// Only Special (index 1) and Blue (index 0) change the sprite; any other color keeps the
		// current one.
		switch(color)
		{
		case ScoreColorPointType.Special:
			sprite1.sprite = colorSprites[1];
			break;
		
		case ScoreColorPointType.Blue:
			sprite1.sprite = colorSprites[0];
			break;
		}
		
		sprite1.gameObject.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
	}
	
	public void FadeOut()
	{
		isDead = true;
		LeanTween.alpha(sprite1.gameObject, 0, 1).setEase(LeanTweenType.easeOutExpo).setDelay(0.1f);
		Invoke("suicide", 1);
	}
	
	void suicide()
	{
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
