// Stand-in for the Unity Ads service.
// Supported; an ad shown plays for a few seconds, then reports Finished, or the result a test sets.
// An ad that the application leaves while it plays ends there and reports nothing.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        const float adLength = 3f;

        /// <summary>What the next ads report; only a test sets it.</summary>
        public static ShowResult result = ShowResult.Finished;

        /// <summary>The ad that plays now, if any.</summary>
        static object playing;

        static Advertisement()
        {
            Engine.Resetting += () => result = ShowResult.Finished;
            Engine.Pausing += paused => { if (paused) playing = null; };
        }

        public static bool isSupported { get { return true; } }
        public static bool allowPrecache { get; set; }
        public static void Initialize(string appId, bool testMode) { }

        public static void Show(string zoneId, ShowOptions options)
        {
            ShowResult outcome = result;
            object ad = playing = new object();
            Engine.Later(adLength, () => { if (playing == ad) options?.resultCallback?.Invoke(outcome); });
        }
    }
}
