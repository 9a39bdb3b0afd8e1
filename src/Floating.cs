/*
 * Drifts an object back and forth around a fixed local center once StartAnim is called. Each time
 * it comes within 2 units of its target in x and y, it picks a new random distance, switches side
 * and lerps to the new target at 40 units per second.
 */
using UnityEngine;

public class Floating : MonoBehaviour {

    public bool isFloat;

    Vector3 target;
    Vector3 from;
    Vector3 center;
    float range = 100;
    float speed = 40;
    Vector3 preCalculation;
    float startTime;
    float journeyLength;
    bool toLeft = true;
    void Awake()
    {
        center = new Vector3(-31, 56, 0);
    }

    void Update()
    {
        if (isFloat)
        {
            if (samePosition(target, this.transform.localPosition))
            {
                // Integer Random.Range excludes the maximum, so range is 40 to 139.
                range = Random.Range(40, 140);
                toLeft = !toLeft;
                if (toLeft)
                {
                    preCalculation = new Vector3(range * Mathf.Cos(.65449846f), range * Mathf.Sin(.65449846f), 0);//to left
                }
                else
                {
                    // 3.796091 is 0.65449846 plus pi, so the two targets lie on opposite sides of
                    // the center along one line.
                    preCalculation = new Vector3(range * Mathf.Cos(3.796091f), range * Mathf.Sin(3.796091f), 0);//to right
                }
                target = center + preCalculation;

                startTime = Time.time;
                journeyLength = Vector3.Distance(transform.localPosition, target);
                from = transform.localPosition;
            }
            float distCovered = (Time.time - startTime) * speed;
            float fracJourney = distCovered / journeyLength;
            transform.localPosition = Vector3.Lerp(from, target, fracJourney);

        }
    }




    public void StartAnim()
    {
        isFloat = true;
        // Setting target to the current position makes the next Update choose a fresh target at
        // once.
        target = this.transform.localPosition;
    }

    private bool samePosition(Vector3 a, Vector3 b)
    {
        Vector3 delta = (a - b);
        float epsilon = 2;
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
