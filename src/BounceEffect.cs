/*
 * Plays a pooled ring-burst effect and then returns itself to the BounceEffects pool. For type1,
 * Awake records each round's starting alpha and scale. On each spawn, reset cancels old tweens and
 * restores the scale, then the four rounds grow to size and fade to zero in staggered order.
 * suicide despawns the effect after time plus 0.08 s. type2 only waits 1.5 s before despawning.
 */
using UnityEngine;
using PathologicalGames;


public class BounceEffect : MonoBehaviour {

    public enum BounceEffectType { type1, type2 };
    public BounceEffectType bounceStyle = BounceEffectType.type1;

	public float time;
	public float size;
	public GameObject[] rounds;

    float[] alphas;
    Vector3[] scales;
    
    public void suicide ()
    {
        // Resetting before the despawn leaves the pooled instance at its start scale and full
        // alpha for the next spawn.
        reset();
        PoolManager.Pools["BounceEffects"].Despawn(transform);
    }

    void Awake()
    {
        switch (bounceStyle)
        {
            case BounceEffectType.type1:
                // The arrays are fixed at four entries, so rounds may hold at most four objects
                // for type1.
                alphas = new float[4];
                scales = new Vector3[4];
                for (int i = 0; i < rounds.Length; i++)
                {
                    alphas[i] = rounds[i].GetComponent<SpriteRenderer>().color.a;
                    scales[i] = rounds[i].transform.localScale;
                }
                break;
        }
    }


    public void OnSpawned() {
        switch (bounceStyle)
        {
            case BounceEffectType.type1:
                // When rounds[0] is null, no tweens run but the despawn is still scheduled;
                // otherwise rounds 0 to 3 are indexed directly.
                if (rounds[0] != null)
                {
                    reset();
                    // Scale tweens start 0.04 s apart (0, 0.04, 0.08, 0.12). Fades start at 0.2,
                    // 0.08, 0.12 and 0.16 s, so the first round fades last.
                    LeanTween.scale(rounds[0], Vector3.one * size, time).setEase(LeanTweenType.easeOutExpo).setDelay(0f);
                    LeanTween.alpha(rounds[0], 0f, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.2f);
                    
                    LeanTween.scale(rounds[1], Vector3.one * size,time).setEase(LeanTweenType.easeOutExpo).setDelay(0.04f);
                    LeanTween.alpha(rounds[1], 0f,time).setEase(LeanTweenType.easeOutExpo).setDelay(0.08f);

                    LeanTween.scale(rounds[2], Vector3.one * size, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.08f);
                    LeanTween.alpha(rounds[2], 0f, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.12f);

                    LeanTween.scale(rounds[3], Vector3.one * size, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.12f);
                    LeanTween.alpha(rounds[3], 0f, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.16f);
                }
                Invoke("suicide", time + 0.08f);
                break;
            case BounceEffectType.type2:
                Invoke("suicide", 1.5f);
                break;
        }
	} 

    void Update()
    {

    }

    private void reset()
    {
        switch (bounceStyle)
        {
            case BounceEffectType.type1:
                // Alpha is forced to 1, not to the alpha read in Awake. Tweens still running from the
                // last spawn are cancelled first.
                for (int i = 0; i < rounds.Length; i++)
                {
                    LeanTween.cancel(rounds[i]);
                    Color color = rounds[i].GetComponent<SpriteRenderer>().color;
                    rounds[i].GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, 1f);
                    rounds[i].transform.localScale = scales[i];
                }
                break;
        }
    }
}
