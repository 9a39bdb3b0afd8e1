/*
 * Pulses the background sprites to the music. Every 0.08 s while RoadManager reports Running, it
 * reads BandVolume.value and starts one delayed coroutine per sprite. Each coroutine sets its
 * sprite's scale to the start scale plus an offset taken from that value. Start must run first so
 * the start scales are recorded.
 */
using UnityEngine;
using System.Collections;

public class BGEffect : MonoBehaviour {

    struct RoundData
    {
        float delay;
        float scalable;
    }

    public SpriteRenderer[] sprites;
    Vector3[] scales;
    float lastTime;
    float updateTime = 0.08f;

    float[] delayQueue;

	// Use this for initialization
	void Start () {


        scales = new Vector3[sprites.Length];
        delayQueue = new float[sprites.Length];
        for (int i = 0; i < scales.Length; i++)
        {
            scales[i] = sprites[i].transform.localScale;
            delayQueue[i] = updateTime - i*0.02f;
        }
	}
	
	// Update is called once per frame
	void Update () {

        if (RoadManager.instance.Running && Time.time - lastTime > updateTime)
        {
            lastTime = Time.time;
            // Example: value 8 gives 0.3, which adds 0.3 on every axis; value 0 gives -0.5, which
            // shrinks the sprite below its start scale.
            float multiple = BandVolume.instance.value / 10f - 0.5f;
            for (int index = sprites.Length - 1;index >= 0 ;index --)
            {
                // The delay grows with the index, so sprite 0 changes first and each later sprite
                // follows 0.02 s per index after it.
                StartCoroutine(UpdateScale(index, multiple,index * 0.02f));
            }
        }
	}

    IEnumerator UpdateScale(int index,float multiple, float delay)
    {
        yield return new WaitForSeconds(delay);
        
        sprites[index].transform.localScale = new Vector3(multiple, multiple, multiple) + scales[index];
    }
}
