// Stand-in for the LeanTween add-on.
// Scale and alpha tweens on a game object, with ease and delay, change the value over the frames of
// their time; cancel stops one, or every tween on an object.
using UnityEngine;

public enum LeanTweenType { linear, easeOutExpo }

public static class LeanTween
{
    public static LTDescr scale(GameObject go, Vector3 to, float time) { return LTDescr.Make(go, true, to, time); }
    public static LTDescr alpha(GameObject go, float to, float time) { return LTDescr.Make(go, false, new Vector3(to, 0, 0), time); }

    /// <summary>Stops every tween on the object.</summary>
    public static void cancel(GameObject go)
    {
        foreach (LTDescr d in go.GetComponents<LTDescr>()) d.cancel();
    }
}

public class LTDescr : MonoBehaviour
{
    bool scaling, begun;
    Vector3 from, to;
    float time, delay, elapsed;
    LeanTweenType ease = LeanTweenType.linear;

    internal static LTDescr Make(GameObject go, bool scaling, Vector3 to, float time)
    {
        LTDescr d = go.AddComponent<LTDescr>();
        d.scaling = scaling;
        d.to = to;
        d.time = time;
        return d;
    }

    public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
    public LTDescr setDelay(float seconds) { delay = seconds; return this; }

    public void cancel()
    {
        enabled = false;
        Destroy(this);
    }

    /// <summary>The alpha of the object's sprite renderer; x holds it.</summary>
    Vector3 current
    {
        get
        {
            if (scaling) return transform.localScale;
            SpriteRenderer s = GetComponent<SpriteRenderer>();
            return new Vector3(s.color.a, 0, 0);
        }
        set
        {
            if (scaling) { transform.localScale = value; return; }
            SpriteRenderer s = GetComponent<SpriteRenderer>();
            s.color = new Color(s.color.r, s.color.g, s.color.b, value.x);
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!begun) from = current;
        begun = true;
        float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
        current = Vector3.Lerp(from, to, Ease.Apply(ease.ToString(), t));
        if (t >= 1) cancel();
    }
}
