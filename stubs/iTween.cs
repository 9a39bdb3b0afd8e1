// Stand-in for the iTween add-on.
// MoveTo / MoveFrom / ScaleTo / ScaleFrom change the position or scale over the frames of their time,
// after their delay, with their ease and loop, then send oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutQuad, easeOutCubic, easeInCubic, easeOutExpo }
    public enum LoopType { none, pingPong }

    bool scaling, local, paused;
    Vector3 from, to;
    float time = 1, delay, elapsed;
    EaseType ease = EaseType.easeOutExpo;
    LoopType loop;
    string oncomplete;
    GameObject oncompletetarget;
    object oncompleteparams;
    bool isFrom, begun;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false, false); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, false, true); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, true, false); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, true, true); }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) { t.enabled = false; Destroy(t); }
    }

    public static void Pause(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.paused = true; }
    public static void Resume(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.paused = false; }

    /// <summary>A new tween of the same kind replaces the one running on the object.</summary>
    static void Launch(GameObject target, Hashtable args, bool scaling, bool isFrom)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.scaling == scaling) { old.enabled = false; Destroy(old); }
        iTween t = target.AddComponent<iTween>();
        t.scaling = scaling;
        t.isFrom = isFrom;
        t.local = Equals(args["islocal"], true);
        // Only time sets the duration; iTween also accepts speed, which this stub ignores.
        if (args["time"] != null) t.time = Convert.ToSingle(args["time"]);
        if (args["delay"] != null) t.delay = Convert.ToSingle(args["delay"]);
        if (args["easetype"] != null) t.ease = (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString());
        if (args["looptype"] != null) t.loop = (LoopType)Enum.Parse(typeof(LoopType), args["looptype"].ToString());
        t.oncomplete = args["oncomplete"] as string;
        t.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
        t.oncompleteparams = args["oncompleteparams"];
        // Only a Vector3 under position or scale is read, and a missing one throws here, while
        // iTween also accepts separate x, y and z values.
        Vector3 given = (Vector3)args[scaling ? "scale" : "position"];
        if (isFrom)
        {
            t.from = given;
            t.to = t.current;
            t.current = given;
        }
        else t.to = given;
    }

    Vector3 current
    {
        get { return scaling ? transform.localScale : local ? transform.localPosition : transform.position; }
        set
        {
            if (scaling) transform.localScale = value;
            else if (local) transform.localPosition = value;
            else transform.position = value;
        }
    }

    void Update()
    {
        if (paused) return;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!begun && !isFrom) from = current;
        begun = true;
        float run = time > 0 ? (elapsed - delay) / time : 1;
        if (loop == LoopType.pingPong) run = 1 - Math.Abs(run % 2 - 1);
        else run = Math.Min(run, 1);
        current = Vector3.Lerp(from, to, Ease.Apply(ease.ToString(), run));
        if (loop != LoopType.none || run < 1) return;
        enabled = false;
        Destroy(this);
        if (oncomplete != null) oncompletetarget.SendMessage(oncomplete, oncompleteparams);
    }
}

/// <summary>The easing curves the tween stand-ins share.</summary>
static class Ease
{
    public static float Apply(string name, float t)
    {
        switch (name)
        {
            case "easeInOutQuad": return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
            case "easeOutCubic": return 1 - (1 - t) * (1 - t) * (1 - t);
            case "easeInCubic": return t * t * t;
            case "easeOutExpo": return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
            default: return t;
        }
    }
}
