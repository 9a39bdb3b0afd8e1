// Stand-in for the engine's player services.
// Time, input, screen, application, saved preferences, quality, logging, and the attributes and
// yield instructions the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Unlike Unity, which smooths the frame time over recent frames, this stub returns the
        /// last deltaTime unchanged.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt) { deltaTime = dt; time += dt; frameCount++; }
        internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; }
    }

    public enum KeyCode { D, Escape, Home, Menu, LeftArrow, RightArrow }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>Keys and touches held by the host for the frames it runs.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> before = new HashSet<KeyCode>(), current = new HashSet<KeyCode>();
        static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return touches.Length; } }
        public static bool GetKey(KeyCode key) { return current.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return current.Contains(key) && !before.Contains(key); }
        /// <summary>
        /// Only button 0 ever reads as pressed, and only while a touch is set; Unity also reports a
        /// real mouse and its other buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && touches.Length > 0; }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static void Hold(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }

        /// <summary>A touch at a screen point, or none; the engine reports a touch as the left mouse button too.</summary>
        public static void SetTouch(Vector2? point)
        {
            touches = point.HasValue ? new[] { new Touch { position = point.Value } } : new Touch[0];
            if (point.HasValue) mousePosition = point.Value;
        }

        internal static void BeginFrame() { before = current; current = new HashSet<KeyCode>(held); }
        internal static void Reset() { held.Clear(); before.Clear(); current.Clear(); SetTouch(null); }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        /// <summary>
        /// These are writable fields starting at 1080 by 1920, unlike Unity's read-only properties
        /// that report the actual window size.
        /// </summary>
        public static int width = 1080, height = 1920;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
    }

    public enum RuntimePlatform { Android, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int targetFrameRate = -1;
        public static string persistentDataPath = ".";
        /// <summary>Set by the host to override what the network interfaces say.</summary>
        public static NetworkReachability? reachability;

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>Online when a network interface other than loopback is up.</summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                if (reachability.HasValue) return reachability.Value;
                bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                    n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                return up ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        public static void LoadLevel(string name) { Engine.RequestLevel(name); }

        /// <summary>
        /// Unity ends the player here; this stub only logs and sets Engine.QuitRequested.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        internal static void Reset() { targetFrameRate = -1; loadedLevelName = ""; reachability = null; }
    }

    /// <summary>Kept in a file under persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, int> Values()
        {
            if (values != null && loadedFrom == File) return values;
            loadedFrom = File;
            values = new Dictionary<string, int>();
            if (System.IO.File.Exists(File))
                foreach (string line in System.IO.File.ReadAllLines(File))
                {
                    int eq = line.LastIndexOf('=');
                    if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
                }
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values().TryGetValue(key, out int v) ? v : defaultValue; }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value));
        }

        internal static void Reset() { values = null; }
    }

    public static class QualitySettings
    {
        static int level;
        /// <summary>
        /// applyExpensiveChanges is ignored and no setting changes; the index is only stored for
        /// GetQualityLevel, whereas Unity applies the chosen level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>Scene-view lines are not drawn here.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>Vibration is not rebuilt.</summary>
    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public static class AudioSettings
    {
        /// <summary>
        /// This is fixed at 48000, while Unity reports the audio output's actual rate.
        /// </summary>
        public static int outputSampleRate { get { return 48000; } }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
