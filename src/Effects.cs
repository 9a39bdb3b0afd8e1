/*
 * Spawns score effects from pools. Special points use the special prefab and the
 * ScoreEffectSpecial pool; all other points use the four-variant prefab and the ScoreEffect pool.
 * The static instance is set in Start, so it is null until then.
 */
using UnityEngine;
using PathologicalGames;

public class Effects : MonoBehaviour {

    public static Effects instance;

    public GameObject scoreEffect4Prefab;
    public GameObject scoreEffectSpecialPrefab;
    int indexScorePrefab = 4;
    int indexBouncePrefab = 1;

    public void playScoreEffect(Vector3 pos, ScoreColorPointType color)
    {
        GameObject spawn = scoreEffect4Prefab;
        string namePool = "ScoreEffect";
        if (color == ScoreColorPointType.Special)
        {
            spawn = scoreEffectSpecialPrefab;
            namePool = "ScoreEffectSpecial";
        }
        Transform t = PoolManager.Pools[namePool].Spawn(spawn.transform, pos, Quaternion.identity);
        // The spawned effect is told which pool it came from.
        t.GetComponent<ScoreEffect>().namePool = namePool;
    }

    public void playBounceEffect(Vector3 pos, float angle)
    {
    }

    public static void playHeartEffect(Vector3 pos)
    {
    }


    void Start()
    {
        instance = this;
    }
}
