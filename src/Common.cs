/*
 * Holds the global music state, which BandVolume reads to choose its audio source, and a check of
 * the loaded scene's name.
 */
using System;
using UnityEngine;

public class Common
{
    public enum StateMusic{Menu,Game,GameNotPrelude,Gameover,Continue,None};
    public static StateMusic stateMusicBG = StateMusic.Menu;

    public static bool CheckCurrentScene(string levelName)
    {
        return Application.loadedLevelName.Equals(levelName);
    }
}
