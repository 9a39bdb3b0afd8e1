/*
 * Moves a pooled score sprite from a start point to a target at 1.5 units per second and fades it
 * by 0.02 alpha per frame. When it comes within 0.01 of the target in x and y, it despawns to the
 * FlyScore pool and adds its score to GameData. SetupAnimation must be called after each spawn to
 * set the path and the score.
 */
using UnityEngine;
using PathologicalGames;

public class FlyEffect : MonoBehaviour {

    Vector3 target;
    Vector3 from;
    float startTime;
    float journeyLength;
    float speed = 1.5f;
    SpriteRenderer sprite;
    float alpha = 1;
    float score ;
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }
    void Update()
    {
        if (samePosition(target, transform.position))
        {

            PoolManager.Pools["FlyScore"].Despawn(transform);
            GameData.instance.IncreareScore(score);
            score = 0;
        }
        float distCovered = (Time.time - startTime) * speed;
        float fracJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(from, target, fracJourney);

        alpha -= 0.02f;

        sprite.color = new Color(1,1,1,alpha);

        

    }

    public void OnSpawned()
    {
       
    }

    public void SetupAnimation(Vector3 fromP, Vector3 toP, float pointScore)
    {
        alpha = 1;
        from = fromP;
        target = toP;
        startTime = Time.time;
        // The journey length is measured from the current position, not from fromP.
        journeyLength = Vector3.Distance(transform.position, target);
        score = pointScore;
       
    }

    private bool samePosition(Vector3 a, Vector3 b)
    {
        Vector3 delta = (a - b);
        float epsilon = 0.01f;
        if (Mathf.Abs(delta.x) < epsilon && Mathf.Abs(delta.y) < epsilon)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
