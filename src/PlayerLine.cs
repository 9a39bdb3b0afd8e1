/*
 * Handles the player's trigger contacts. Hitting a Text obstacle triggers the level-up effects
 * once per level. Any other obstacle ends in a collision, while score and heart pickups are passed
 * to RoadManager. After a bounce, further hits are blocked until a repeating 0.2-second timer
 * clears the flag.
 */
using UnityEngine;

public class PlayerLine : MonoBehaviour
{
	private bool checkHitMultipleTime;

	private float timer = 0.2f;

	private void OnTriggerEnter2D(Collider2D c)
	{
		if (!RoadManager.instance.Running || checkHitMultipleTime)
		{
			return;
		}
		if (c.gameObject.CompareTag("obstacle"))
		{
			MovingObstacle obstacle = c.gameObject.GetComponent<MovingObstacle>();
			if (obstacle.getType() == ObstacleType.Text)
			{
				// The passed flag keeps the level-up sound and road effects from repeating while
				// the line stays over the text.
				if (!RoadManager.instance.passed)
				{
					obstacle.effectText();
					if (RoadManager.instance.level > 1)
					{
						Audio.instance.PlaySound(Audio.instance.inGame_NewLevel);
					}
					Audio.instance.PlaySound(Audio.instance.inGame_NewLevel_Sound);
					RoadManager.instance.upgradeRoadColor();
					RoadManager.instance.blinkingRoad();
					RoadManager.instance.passed = true;
				}
			}
			else
			{
				RoadManager.instance.collision();
			}
		}
		else if (c.gameObject.CompareTag("score"))
		{
			if (RoadManager.instance.snakeDrawer.bounced)
			{
				// Blocks every trigger, obstacles included, until the next timer reset, which is
				// at most 0.2 seconds away.
				checkHitMultipleTime = true;
			}
			RoadManager.instance.scoreUp(c.gameObject);
		}
		else if (c.gameObject.CompareTag("heart"))
		{
			if (RoadManager.instance.snakeDrawer.bounced)
			{
				checkHitMultipleTime = true;
			}
			RoadManager.instance.heartUp(c.gameObject);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		// The timer runs all the time, not from when the block was set, so the block can end
		// early.
		timer -= Time.deltaTime;
		if (timer <= 0f)
		{
			timer = 0.2f;
			checkHitMultipleTime = false;
		}
	}
}
