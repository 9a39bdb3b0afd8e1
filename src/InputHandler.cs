/*
 * Turns mouse, touch or arrow-key input into a signed sideways offset, which handleInput returns
 * each frame together with a small sine wobble. Holding a side pushes the offset with an
 * acceleration that ramps up with hold time. Releasing pulls it back to zero, and at zero the sine
 * wobble runs. Going past ±limit starts a 0.5 s penalty that ignores input, pulls the offset back
 * quickly and sets RoadManager's snakeDrawer.bounced flag, a road blink and a wall sound. reset
 * clears this state.
 */
using UnityEngine;

public class InputHandler : MonoBehaviour
{
	private bool back = false;
	
	private bool goOut = false;

	private float backFactor = 1;

	private float acc = 0.1f;
	private float backAcc = 0.1f;
	
	private float backSpeed = 0;
	
	private float downTime = 0.0f;
	
	private bool fresh = true;
	
	private int factor = 1;
	private int avoidSpeed = 7;
	
	private float sineVal = 0;
	
	private float sineSpeed = 0.4f;
	
	private bool sineMode = false;
	
	private float limit = 2.0f;
	private float sineSize = 0.05f;
	
	private float offset = 0;
	
	private bool penalty = false;
	private float penaltyTime = 0f;
	
	public bool isEnableTouch = true;
	
	/// <summary>
	/// Hold time t in seconds maps to acceleration: t = 0 gives 0.1, t = 0.1 gives 0.5, and from t
	/// = 0.2 it stays at 0.9, where the linear part also ends, so there is no jump.
	/// </summary>
	float getAcc(float t)
	{
		if(t < 0.2)
			return (0.1f + 4*t);
			
		return 0.9f;
	}
	
	public void reset()
	{
		offset = 0;
		
		downTime = 0;
		
		penalty = false;
		
		RoadManager.instance.snakeDrawer.bounced = false;
		
		fresh = true;
		
		sineVal = 0;
	}
	
	public float handleInput(out float sine)
	{
		// With touch disabled both outputs are zero and no state moves, so the offset resumes from
		// its stored value later.
		if(isEnableTouch == false)
		{
			sine = 0;
			return 0;
		}
		
		if(penalty == false)
		{
			if(offset > limit)
			{
				acc = 0;
				
				penalty = true;
				RoadManager.instance.snakeDrawer.bounced = true;
	
				penaltyTime = Time.time;
				
				RoadManager.instance.blinkingRoad();
				
                                                                                                Audio.instance.PlaySound(Audio.instance.wallSound);
			}else if(offset < -limit)
			{
				acc = 0;
				
				penalty = true;
				RoadManager.instance.snakeDrawer.bounced = true;
				
				penaltyTime = Time.time;
				
				RoadManager.instance.blinkingRoad();
				
                                                                                                Audio.instance.PlaySound(Audio.instance.wallSound);
			}
		}
		
	
		// A penalty lasts 0.5 s from penaltyTime. After that the flags are cleared whenever this
		// runs.
		if((Time.time - penaltyTime) > 0.5f)
		 {
			penalty = false;
			RoadManager.instance.snakeDrawer.bounced = false;		
		 }
		
		if(penalty == false)
		{
		
			if(Input.GetMouseButton(0) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
			{
				back = false;
				
				// goOut means the press is still moving outward, so acceleration follows the ramp
				// from downTime.
				if(goOut == true)
				{
					acc = getAcc(Time.time - downTime);
				}else{
					
					// On the first frame of a press the press time is recorded. From rest, moving
					// downTime back 0.1 s makes the next frame's ramp start near 0.5 rather than
					// 0.1.
					if(fresh == true)
					{
						downTime = Time.time;
						if(offset == 0)
							downTime -= 0.1f;
							
						acc = 0.1f;
					}
				
				}
					
				fresh = false;
				
				goOut = true;
					
				sineMode = false;
				
				sineVal = 0;
				
				factor = 1;
				
				
				if((Input.mousePosition.x < Screen.width*0.5f && Input.GetMouseButton(0))||(Input.GetKey(KeyCode.LeftArrow)))
				{
					// A touch inside the bottom-left corner that checkMenu tests does not steer
					// left.
					if(checkMenu() == false)
					{
						// Steering back across the center uses a fixed rate of 1 × 2 × 7 = 14
						// units per second. Clearing goOut keeps acc at 1 on the next frame
						// instead of the ramp.
						if(offset > 0)
						{
							factor = 2;
							
							acc = 1;
							
							goOut = false;
							
						}
						
						Audio.instance.PlaySoundOnlyNotPlay(Audio.instance.move_left);
						
						// Example: acc 0.9, factor 1, avoidSpeed 7 and dt 0.02 move the offset
						// 0.126 per frame.
						offset -= acc*factor*avoidSpeed*Time.deltaTime;
					}
				}
				
				if((Input.mousePosition.x >= Screen.width*0.5f && Input.GetMouseButton(0))||(Input.GetKey(KeyCode.RightArrow)))
				{	
					if(offset < 0)
					{
						factor = 2;
						
						acc = 1;
						
						goOut = false;
						
					}
	                                                                                                    
					
					Audio.instance.PlaySoundOnlyNotPlay(Audio.instance.move_right);
					
					offset += acc*factor*avoidSpeed*Time.deltaTime;
				}
				
			}else
			{
				// Release marks the next press as fresh, so it records a new downTime.
				fresh = true;
				
				factor = 1;
				
				goOut = false;

				if(back == true)
				{
					backAcc = getAcc(Time.time - downTime);
				}else
				{
					downTime = Time.time;
					
					backAcc = 0.1f;
				}
					
				back = true;
			
				if(backAcc > 4)
					backAcc = 4;
				
				if(penalty == true)
					backAcc = 12;
						
				// The offset is pulled toward zero and clamped so it doesn't overshoot. For
				// example, 0.05 minus a step of 0.126 stops at 0.
				if(offset > 0)
				{
					
					offset -= backAcc*backFactor*avoidSpeed*Time.deltaTime;
				
					if(offset < 0)
						offset = 0;
				}
				else if(offset < 0)
				{
					offset += backAcc*backFactor*avoidSpeed*Time.deltaTime;
		
					if(offset > 0)
						offset = 0;
				}			
				else{
					
					// Only at exactly zero does the wobble advance, by 0.4 radians per frame.
					penalty = false;
					
					RoadManager.instance.snakeDrawer.bounced = false;
					
					sineMode = true;
					
					sineVal += sineSpeed;
				}
				
			}
		
		
		}else
		{
			fresh = true;
			
			factor = 1;
			
			goOut = false;
			
			if(back == true)
			{
				backAcc = getAcc(Time.time - downTime);
			}else
			{
				downTime = Time.time;
				
				backAcc = 0.1f;
			}
				
			back = true;
		
			if(backAcc > 4)
				backAcc = 4;
			
			
			// During a penalty the return rate is fixed: 12 × 7 = 84 units per second, so an
			// offset of 2 is back at zero in about 0.024 s.
			backAcc = 12;
			
			if(offset > 0)
			{
				
				offset -= backAcc*backFactor*avoidSpeed*Time.deltaTime;
			
				if(offset < 0)
					offset = 0;
			}
			else if(offset < 0)
			{
				offset += backAcc*backFactor*avoidSpeed*Time.deltaTime;
	
				if(offset > 0)
					offset = 0;
			}			
			else{
				
				penalty = false;
				
				RoadManager.instance.snakeDrawer.bounced = false;
				
				sineMode = true;
				
				sineVal += sineSpeed;
			}
		}
		
		
		// The wobble, at most ±0.05, is only output when the offset is exactly zero.
		if(offset != 0)
		{
			sine = 0;
		}
		else
		{
			sine = Mathf.Sin(sineVal)*sineSize;
		}
		
		
		return offset;
	}
	
	private bool checkMenu()
	{
		// True when the first touch lies in the leftmost 15% of the width and the bottom 10% of
		// the height. Unity screen coordinates start at the bottom-left.
		if(Input.touchCount > 0 && (Input.GetTouch (0).position.x < Screen.width*0.15f)&&(Input.GetTouch (0).position.y < Screen.height*0.10f))
		{
			return true;
		}
		
		return false;
	}
}
