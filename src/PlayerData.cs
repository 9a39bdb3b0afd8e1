/*
 * Plain holder for a player's id, name, avatar and scores; the constructor sets highscore and
 * leaves score at 0.
 */
using UnityEngine;

public class PlayerData {

    public string name;
    public string id;
    public Texture2D avatar;
    public int score;
    public int highscore;

    public PlayerData(string id, string name, Texture2D avatar, int highScore)
    {
        this.id = id;
        this.name = name;
        this.avatar = avatar;
        this.highscore = highScore;
    }

}
