// Stand-in for the NGUI add-on.
// Widgets and panels keep their values, UIPlayAnimation plays its target's clip, and TweenAlpha /
// TweenScale move a value over the frames of their duration.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width = 100, height = 100;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    /// <summary>
    /// MakePixelPerfect does nothing here, whereas in NGUI it resizes the widget to its sprite's
    /// pixel size.
    /// </summary>
    public void MakePixelPerfect() { }
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
    public float fillAmount = 1;
}

public class UIAtlas : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
    public float alpha = 1;
}

public class UIButton : MonoBehaviour { }

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIPlayAnimation : MonoBehaviour
{
    public Animation target;
    public string clipName = "";

    public void Play(bool forward)
    {
        target[clipName].speed = forward ? 1 : -1;
        target.Play(clipName);
    }
}

public static class NGUITools
{
    /// <summary>
    /// The new widget keeps depth 0 and its default layer, whereas NGUI's AddWidget gives it the
    /// parent's layer and the next depth above the parent's widgets.
    /// </summary>
    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        GameObject child = new GameObject(typeof(T).Name);
        child.transform.parent = go.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
        return child.AddComponent<T>();
    }
}

/// <summary>
/// Tweens here play once along a straight line, whereas NGUI's tweeners also offer a delay, loop
/// and ping-pong styles, and an animation curve.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration;
    float elapsed;

    protected abstract void Sample(float factor);

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.elapsed = 0;
        tween.enabled = true;
        return tween;
    }

    protected void Run()
    {
        if (duration > 0) return;
        Sample(1);
        enabled = false;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float factor = Mathf.Clamp01(elapsed / duration);
        Sample(factor);
        if (factor >= 1) enabled = false;
    }
}

/// <summary>Fades the object's panel, else its widget, else its sprite renderer.</summary>
public class TweenAlpha : UITweener
{
    public float from, to;

    float current
    {
        get
        {
            UIPanel panel = GetComponent<UIPanel>();
            if (panel != null) return panel.alpha;
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null) return widget.alpha;
            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            return sprite != null ? sprite.color.a : 1;
        }
        set
        {
            UIPanel panel = GetComponent<UIPanel>();
            UIWidget widget = GetComponent<UIWidget>();
            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            if (panel != null) panel.alpha = value;
            else if (widget != null) widget.alpha = value;
            else if (sprite != null) sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, value);
        }
    }

    protected override void Sample(float factor) { current = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.current;
        tween.to = alpha;
        tween.Run();
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.Run();
        return tween;
    }
}
