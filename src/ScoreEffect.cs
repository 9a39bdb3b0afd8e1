/*
 * A pooled score effect whose behavior depends on scoreStyle. Each spawn from the PoolManager pool
 * named by namePool starts animations or LeanTween scale and fade tweens on the rounds objects,
 * and an Invoke timer later despawns it back to that pool. For type4, Awake records each round's
 * starting scale so reset can restore it before every replay and before despawn.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ScoreEffect : MonoBehaviour 
{
	public enum ScoreEffectType
	{
		type1,
		type2,
		type3,
		type4,
		type5,
	};

	/// <summary>
	/// Filled in Awake for type4 only, one entry per round. reset restores scales from it.
	/// </summary>
	float[] alphas;
	Vector3[] scales;
	
	public string namePool = "ScoreEffect";
	
	public ScoreEffectType scoreStyle;

	public float time;
	
	public float size;
	
	public GameObject[] rounds;
	
	/// <summary>
	/// Reached through the Invoke timers set in OnSpawned, so the object returns to the pool once
	/// its animations end.
	/// </summary>
	public void suicide()
	{
		reset();
		PathologicalGames.PoolManager.Pools[namePool].Despawn(transform);
	}
	
	void Awake()
	{
		switch(scoreStyle)
		{
		case ScoreEffectType.type1:
			
			break;
			
		case ScoreEffectType.type2:
			
			break;
			
		case ScoreEffectType.type3:
			
			break;
			
		case ScoreEffectType.type4:
			
			// Sized for four, the same four rounds that OnSpawned tweens.
			alphas = new float[4];
			scales = new Vector3[4];
			
			for(int i = 0; i < rounds.Length; i ++)
			{
				alphas[i] = rounds[i].GetComponent<SpriteRenderer>().color.a;
				scales[i] = rounds[i].transform.localScale;
			}
			break;
		}
	}
	
	public void OnSpawned()
	{
		switch(scoreStyle)
		{
		case ScoreEffectType.type1:
			
			Invoke("suicide",1.5f);
			break;
			
		case ScoreEffectType.type2:
			
			animation.Play();
			Invoke("suicide",1.0f);
			break;
			
		case ScoreEffectType.type3:
	
			if(rounds[0] != null)
			{
				
			
				// Staggers the rounds: round 2 starts at once, round 1 after 0.1 s and round 0
				// after 0.2 s.
				StartCoroutine(playAnim(rounds[2].animation, 0));
				StartCoroutine(playAnim(rounds[1].animation, 0.1f));
				StartCoroutine(playAnim(rounds[0].animation, 0.2f));
			}
			
			Invoke("suicide",1.5f);
			
			break;
		case ScoreEffectType.type4:
			
			if(rounds[0] != null)
			{
				reset();
				// Each round grows to size and fades out over time. Starts are staggered by 0.04
				// s, and each fade begins a little after its scale; round 3 scales at 0.12 s and
				// fades at 0.16 s.
				LeanTween.scale(rounds[0], Vector3.one*size, time).setEase(LeanTweenType.easeOutExpo).setDelay(0);
				LeanTween.alpha(rounds[0], 0f, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.2f);
				
				LeanTween.scale(rounds[1], Vector3.one*size, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.04f);
				LeanTween.alpha(rounds[1], 0f, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.08f);
				
				LeanTween.scale(rounds[2], Vector3.one*size, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.08f);
				LeanTween.alpha(rounds[2], 0f, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.12f);
				
				LeanTween.scale(rounds[3], Vector3.one*size, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.12f);
				LeanTween.alpha(rounds[3], 0f, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.16f);
				
				// With time = 1, the despawn comes at 1.8 s, after the last tween ends at 1.16 s.
				Invoke("suicide", time+0.8f);
			}
			
			break;
			
		case ScoreEffectType.type5:
			if(rounds[0] != null)
			{
				StartCoroutine(playAnim(rounds[2].animation, 0));
				StartCoroutine(playAnim(rounds[1].animation, 0.1f));
				StartCoroutine(playAnim(rounds[0].animation, 0.2f));
			}
			
			Invoke("suicide",1.5f);
			
			break;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void reset()
	{
		switch(scoreStyle)
		{
		case ScoreEffectType.type1:
			
			break;
			
		case ScoreEffectType.type2:
			
			break;
			
		case ScoreEffectType.type3:
			
			break;
			
		case ScoreEffectType.type4:
			
			for(int i = 0; i < rounds.Length;i++)
			{
				
				Color c = rounds[i].GetComponent<SpriteRenderer>().color;
				
				// Keeps the color but sets alpha back to 1, undoing the fade tweens.
				rounds[i].GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, 1);
				
				rounds[i].transform.localScale = scales[i];
			}
			
			break;
		}
	}
	
	IEnumerator playAnim(Animation anim, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// Stopping first makes Play restart from the beginning if the clip is still running from
		// an earlier spawn.
		anim.Stop();
		anim.Play();
	}
}
