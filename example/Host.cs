/*
 * Drives the game without the engine's player. Launch resets the engine and returns the scripts'
 * static fields to the values captured at the first launch. It then sets the platform, screen,
 * store listing and leaderboard, installs Scenes.Build as the scene builder and loads the first
 * scene. Wait advances the engine in fixed frame steps, and Hold and Touch set an input, wait,
 * then clear it. Send checks that a tappable button is wired to the object and handler before
 * dispatching, and Show renders the visible panels and the game's state as text lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Stands in for the engine's player: launches the game with its scenes, runs frames, holds keys and
/// touches, sends a button's message and describes the screen.
/// </summary>
public static class Host
{
    /// <summary>A new launch: the engine, the services and the scripts' static state start afresh.</summary>
    public static void Launch(string dataPath, string scene = Scenes.Start, NetworkReachability? reachability = null)
    {
        Engine.Reset();
        // Runs before LoadLevel, so scripts the scene creates see the first launch's static values
        // rather than those a previous run left.
        FreshStatics();
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        Application.platform = RuntimePlatform.Android;
        Application.reachability = reachability;
        Screen.width = 1080;
        Screen.height = 1920;
        // The services' own settings: the store's products and the game's leaderboard.
        AndroidInAppPurchaseManager.listing[RENVATEC_API.PREMIUM_VERSION_ITEM] = "$1.99";
        AndroidInAppPurchaseManager.listing[RENVATEC_API.HEARTS_ITEM_10] = "$0.99";
        AndroidInAppPurchaseManager.listing[RENVATEC_API.HEARTS_ITEM_25] = "$1.99";
        AndroidInAppPurchaseManager.listing[RENVATEC_API.HEARTS_ITEM_100] = "$4.99";
        GooglePlayManager.DeclareLeaderBoard(RENVATEC_API.LEADER_BOARD_ID, RENVATEC_API.LEADER_BOARD);
        // Set before LoadLevel so the requested scene is built by Scenes.Build.
        Engine.SceneBuilder = Scenes.Build;
        Engine.LoadLevel(scene);
    }

    /// <summary>
    /// Null until the first launch; after that it maps each writable static field to a copy of its
    /// initial value.
    /// </summary>
    static Dictionary<FieldInfo, object> initialStatics;

    /// <summary>The scripts' static fields as a new process has them: kept at the first launch, put back at the next.</summary>
    static void FreshStatics()
    {
        if (initialStatics == null)
        {
            // Scans only the assembly holding RoadManager. Open generic types are skipped because
            // their statics cannot be read without type arguments, and constants and readonly
            // fields are left out.
            initialStatics = typeof(RoadManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Copy(f.GetValue(null)));
            return;
        }
        // Each restore hands out a fresh copy, so a run's changes to a list or array never reach
        // the snapshot.
        foreach (KeyValuePair<FieldInfo, object> field in initialStatics) field.Key.SetValue(null, Copy(field.Value));
    }

    /// <summary>
    /// Arrays are shallow-cloned, and generic collections are rebuilt through the constructor that
    /// takes the old one; any other value, object references included, is returned as is.
    /// </summary>
    static object Copy(object value)
    {
        if (value is Array array) return array.Clone();
        if (value is ICollection && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
        return value;
    }

    /// <summary>
    /// One frame is 1/targetFrameRate when that rate is positive, else 1/60: a rate of 30 gives
    /// about 0.0333 s per step.
    /// </summary>
    static float Frame { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }

    public static void Wait(float seconds)
    {
        // Steps until the summed frame lengths reach the time, with 1e-4 s of slack for float
        // rounding: at 60 fps, 0.05 s gives three steps. Zero or negative seconds step nothing,
        // and a quit request stops the wait early.
        for (float t = 0; t < seconds - 1e-4f && !Engine.QuitRequested; t += Frame) Engine.Step(Frame);
    }

    public static void Hold(KeyCode key, float seconds)
    {
        Input.Hold(key, true);
        Wait(seconds);
        Input.Hold(key, false);
    }

    public static void Touch(float x, float y, float seconds)
    {
        Input.SetTouch(new Vector2(x, y));
        Wait(seconds);
        Input.SetTouch(null);
    }

    /// <summary>
    /// Sends a handler to the named active object, as a tap does on an active button wired to send it there
    /// (its collider on); returns an error or null.
    /// </summary>
    public static string Send(string objectName, string method, string arg = null)
    {
        if (GameObject.Find(objectName) == null) return "no active object " + objectName;
        // The button is matched by its target's name, not its own: the target must be active, the
        // handler must be listed and the button's collider must be on. The first match is used.
        Wiring button = UnityEngine.Object.FindObjectsOfType<Wiring>().FirstOrDefault(w => w.target.activeInHierarchy
            && w.target.name == objectName && w.handlers.Contains(method) && w.GetComponent<BoxCollider>().enabled);
        if (button == null) return "no button sends " + method + " to " + objectName;
        GameObject go = button.target;
        object value = arg;
        // Picks the first method of that name on any of the target's MonoBehaviours, public or
        // not, that takes no parameter when there is no argument and one when there is.
        MethodInfo target = go.GetComponents<MonoBehaviour>()
            .SelectMany(b => b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1));
        if (target == null) return objectName + " has no " + method;
        // Converted with invariant culture to the parameter's type, so "2.5" becomes a float; bad
        // text throws to Program's handler.
        if (arg != null) value = Convert.ChangeType(arg, target.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture);
        // Dispatch goes by name through Engine.SendMessage; the MethodInfo only proves that a
        // handler exists and supplies the argument's type.
        Engine.SendMessage(go, method, value);
        return null;
    }

    /// <summary>The loaded scene, each visible screen with its labels and buttons, the music, banner and road.</summary>
    public static string Show()
    {
        List<string> lines = new List<string> { "scene " + Application.loadedLevelName };
        foreach (UIPanel panel in UnityEngine.Object.FindObjectsOfType<UIPanel>())
        {
            if (panel.alpha <= 0.01f) continue;
            List<string> items = new List<string>();
            foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
                if (label.enabled && ScreenOf(label.transform) == panel && label.text != "" && !IsCaption(label))
                    items.Add(label.name + " \"" + label.text + "\"");
            foreach (UIButton button in UnityEngine.Object.FindObjectsOfType<UIButton>())
            {
                if (ScreenOf(button.transform) != panel) continue;
                UILabel caption = Scenes.Caption(button.gameObject);
                BoxCollider box = button.GetComponent<BoxCollider>();
                // Shows the caption text, or the button's name when it has none, in brackets, with
                // " (off)" when the collider is disabled, such as [Pause (off)].
                items.Add("[" + (caption != null ? caption.text : button.name) + (box != null && !box.enabled ? " (off)" : "") + "]");
            }
            foreach (Animation cross in UnityEngine.Object.FindObjectsOfType<Animation>())
                if (cross.name == "Cross" && ScreenOf(cross.transform) == panel && cross[""].time >= cross[""].length)
                    items.Add(cross.transform.parent.name + " crossed");
            // Only partly faded panels show their alpha: 0.5 prints (alpha 0.50).
            string alpha = panel.alpha < 0.99f ? string.Format(CultureInfo.InvariantCulture, " (alpha {0:0.00})", panel.alpha) : "";
            lines.Add("screen " + panel.name + alpha + (items.Count > 0 ? ": " + string.Join(", ", items) : ""));
        }
        if (Audio.instance != null)
        {
            // Lists, by field name, the public Audio fields starting with theme that hold a
            // playing, unmuted source.
            string[] playing = typeof(Audio).GetFields().Where(f => f.Name.StartsWith("theme"))
                .Where(f => f.GetValue(Audio.instance) is AudioSource s && s.isPlaying && !s.mute).Select(f => f.Name).ToArray();
            lines.Add("music " + (playing.Length > 0 ? string.Join(", ", playing) : "none"));
        }
        if (MainMenuUI.instance != null)
            lines.Add("camera " + (MainMenuUI.instance.camera.transform.localPosition.x > 1 ? "on the side screens" : "on the main menu"));
        GooglePlayManager play = UnityEngine.Object.FindObjectOfType<GooglePlayManager>();
        if (play != null && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
            lines.Add("google play signed in as " + play.player.playerId + (play.shown.Count > 0 ? ", shown " + string.Join(", ", play.shown) : ""));
        AdMobBanner banner = UnityEngine.Object.FindObjectOfType<AdMobBanner>();
        if (banner != null && banner.shown != null) lines.Add("banner " + banner.shown);
        if (RoadManager.instance != null)
            lines.Add("road " + (RoadManager.instance.Running ? "running" : "stopped") + ", level " + RoadManager.instance.level);
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// Walks up from the transform itself to the first UIPanel, so the innermost of nested panels
    /// wins: the Continue button inside PauseMenu's Countdown panel is listed under Countdown.
    /// </summary>
    static UIPanel ScreenOf(Transform t)
    {
        for (; t != null; t = t.parent)
            if (t.GetComponent<UIPanel>() is UIPanel panel) return panel;
        return null;
    }

    /// <summary>
    /// Matches the caption child that Scenes.Button creates: a label named Label whose parent has a
    /// UIButton.
    /// </summary>
    static bool IsCaption(UILabel label)
    {
        return label.name == "Label" && label.transform.parent != null && label.transform.parent.GetComponent<UIButton>() != null;
    }
}
