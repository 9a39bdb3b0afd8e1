/*
 * Plays a one-second falling fade on a sprite. Init turns center to the given angle, enlarges the
 * sprite 1.5× and aims it 20 units up with an x shift from −5 to 4. Update eases it toward that
 * target while fading, and suicide restores rotation, position and scale, then hides it.
 */
using UnityEngine;

public class Snake : MonoBehaviour 
{
	public GameObject centerSprite;
	
	public GameObject center;
	
	public SpriteRenderer sprite;
	
	private float alpha = 0.0f;
	
	Vector3 target;
	
	bool falling = false;
	
	Vector3 savedScale;
	
	public void Init(float angle)
	{
		centerSprite.SetActive (true);
		alpha = sprite.color.a;
		
		Invoke("suicide", 1.0f);
		
		target = sprite.transform.localPosition+ new Vector3(UnityEngine.Random.Range(-5, 5), 20, 0);
		
		center.transform.eulerAngles = new Vector3(0, 0, angle);
		
		savedScale = sprite.transform.localScale;
		sprite.transform.localScale = savedScale*1.5f;
		
		falling = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(falling)
		{
			
			// Lerp by deltaTime covers a fraction dt of the remaining distance each frame, about
			// 1.7% at 60 fps.
			sprite.transform.localPosition = Vector3.Lerp(sprite.transform.localPosition, target, Time.deltaTime);
			
		// The alpha is applied before it decays, so the first frame keeps the starting opacity.
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
			alpha = Mathf.Lerp(alpha, 0, Time.deltaTime);
		}
	}
	
	void suicide()
	{
		center.transform.eulerAngles = Vector3.zero;
		sprite.transform.localPosition = Vector3.zero;
		
		centerSprite.SetActive(false);

		sprite.transform.localScale = savedScale;
		falling = false;
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
	}
	
	public void SetColor(Color color)
	{
		sprite.color = color;
	}
}
