using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Launches the game through the example host, in a data folder of the test's own.</summary>
public abstract class Play : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected void Launch(string scene = Scenes.Start, bool online = true)
    {
        Host.Launch(data, scene, online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
    }

    /// <summary>Launch, the intro, what the player does first in the menu, the game scene and past the tutorial: the start menu.</summary>
    protected void EnterRun(Action inMenu = null)
    {
        Launch();
        Host.Wait(3);
        inMenu?.Invoke();
        Send("MainMenu", "SingleMode");
        Host.Wait(2);
        Send("InGameUI", "UnTutorial");
        Host.Wait(0.5f);
    }

    /// <summary>Starts the run and plays until the crash brings the continue menu or game over.</summary>
    protected static void RunToCrash()
    {
        Send("StartMenu", "StartGame");
        for (int i = 0; i < 60 && !Shown(InGameUI.instance.PauseMenu.gameObject) && !Shown(InGameUI.instance.GameoverMenu.gameObject); i++)
            Host.Wait(0.5f);
        Assert.False(RoadManager.instance.Running);
    }

    protected static bool Shown(GameObject go) { return go.activeInHierarchy; }

    protected static void Send(string objectName, string method, string arg = null) { Assert.Null(Host.Send(objectName, method, arg)); }

    /// <summary>The text of the notice on screen.</summary>
    protected static string Notice
    {
        get { return Shown(NotificationUI.instance.notification) ? NotificationUI.instance.noti_title.text : null; }
    }

    /// <summary>The game's save: the one XML file in the data folder.</summary>
    protected string SaveFile { get { return Directory.GetFiles(data, "*.xml").Single(); } }

    protected static int Hearts { get { return GameData.instance.GetCurrentHearts(); } }

    public void Dispose()
    {
        try { Assert.Empty(Engine.Errors); }
        finally { if (Directory.Exists(data)) Directory.Delete(data, true); }
    }
}
