// Stand-in for the Facebook SDK.
// Init and Login succeed for a local account, and an API post is accepted with no error.
using System.Collections.Generic;
using Facebook;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod { POST }
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isGameShown);
    public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
    public string Error { get; }
    public string Text { get; }
    internal FBResult(string text, string error) { Text = text; Error = error; }
    public override string ToString() { return Text; }
}

public static class FB
{
    /// <summary>The paths posted to, in order.</summary>
    public static readonly List<string> posts = new List<string>();

    static FB() { Engine.Resetting += () => { IsInitialized = IsLoggedIn = false; posts.Clear(); }; }

    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn { get; private set; }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
    {
        IsInitialized = true;
        onInitComplete();
    }

    /// <summary>
    /// Login marks the player logged in and calls back at once with no dialog, whereas the real SDK
    /// asks the user and answers later.
    /// </summary>
    public static void Login(string scope, FacebookDelegate callback)
    {
        IsLoggedIn = true;
        callback(new FBResult("{\"user_id\":\"local\"}", null));
    }

    public static void Logout() { IsLoggedIn = false; }

    public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
    {
        posts.Add(query);
        callback(new FBResult("{\"id\":\"" + posts.Count + "\"}", null));
    }
}
