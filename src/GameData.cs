/*
 * Central game state. Hearts, the continue counter, the rating countdown and the score-to-life
 * carry-over are stored in PlayerPrefs. The high score goes through GameSerialization's XML file
 * and is synced with the leaderboard. The in-game score builds up as a float and is exposed
 * rounded. Scripts reach it through the lazily found instance, and Start must run before the
 * loaded values are valid.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GameData : MonoBehaviour
{
    public static readonly int scoreAmount = 1;
    public static readonly int scoreAmountSpecial = 10;
    private static GameData _instance;

    public static GameData instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<GameData>();
            }
            return _instance;
        }
    }

    private int hearts;
    private int currentUseContinue = 3;
    public int score = 0;
    private float fScore = 0;
    private int highScore = 0;
    public int scoreToLife = 100;
    int currentScoreToLife = 0;

    int numOfRateLoop = 15;
    int countToDisplayRating = 15;
    
    GameSerialization _serialization;
    
    // Use this for initialization
    void Start()
    {
        // Defaults apply on the first run: 20 hearts, counter 3 and no carry-over.
        hearts = PlayerPrefs.GetInt("hearts", 20);
        currentUseContinue = PlayerPrefs.GetInt("currentUseContinue",3);
        currentScoreToLife = PlayerPrefs.GetInt("currentScoreToLife",0);
        countToDisplayRating = PlayerPrefs.GetInt("countToDisplayRating",numOfRateLoop);
        highScore = serialization.load();
    }

    /// <summary>
    /// Created on first use; GameSerialization reads its XML file in its constructor.
    /// </summary>
    GameSerialization serialization
    {
        get
        {
            if (_serialization == null)
            {
                _serialization = new GameSerialization();
            }
            return _serialization;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The high score is written only when the app is paused, not when it resumes.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            serialization.save(highScore);
        }
    }

    public void SavePurchaseAds()
    {
        serialization.savePurchased(true);
    }

    public bool GetPurchaseAds()
    {
        return serialization.loadPurchased();
    }


    #region HEART
    public void IncreaseHearts(int heart)
    {
        this.hearts += heart;
        PlayerPrefs.SetInt("hearts", hearts);
    }

    /// <summary>
    /// Availability is checked against the cost from GetNoOfContinue, but the amount deducted is
    /// the caller's no.
    /// </summary>
    public bool UseHeart(int no)
    {
        if (isAvailableHearts())
        {
            this.hearts -= no;
            PlayerPrefs.SetInt("hearts", hearts);
            return true;
        }
        else
        {
            return false;
        }
    }

    public int GetCurrentHearts()
    {
        return this.hearts;
    }

    /// <summary>
    /// Example: with currentUseContinue at 2 the cost is 1 heart, so 20 hearts is enough. A cost of
    /// -1 (counter at 3) always reports unavailable.
    /// </summary>
    public bool isAvailableHearts()
    {
        int noOfHeart = GetNoOfContinue();
        return (hearts >= noOfHeart && noOfHeart != -1) ;
    }

    public int GetMissingHearts()
    {
        return GetNoOfContinue() - hearts;
    }
    #endregion

    #region SCORE
    public void loadScore()
    {
        highScore = serialization.load();
        Debug.Log("Load highscore local " + highScore);
    }

    /// <summary>
    /// The local value is reloaded first. A lower leaderboard value sends the local score to the
    /// cloud; an equal or higher one replaces and saves the local high score.
    /// </summary>
    public void setScoreFromLeaderboard(int high)
    {
        Debug.Log("setScoreFromLeaderboard " + high + " " + highScore);
        loadScore();


        if (high < highScore)
        {
            RENVATEC_API.instance.SaveScoreOnCloud(highScore);
        }
        else
        {
            highScore = high;
            serialization.save(highScore);
        }
        
        if (InGameUI.instance != null)
        {
            InGameUI.instance.UpdateHighscore();
        }
    }

    public void SaveHighScore()
    {
        if (score > highScore)
        {
            Debug.Log("SetHighscore");
            highScore = score;
            serialization.save(highScore);
        }
    }
    #endregion

    #region SCORE IN GAME
    /// <summary>
    /// Fractional points build up in fScore. Example: adding 0.4 twice moves fScore to 0.8, which
    /// rounds to 1, so the second call returns true.
    /// </summary>
    public bool IncreareScore(float addScore)
    {
        fScore += addScore;
        int score = Mathf.RoundToInt(fScore);
        bool isChange = !(this.score == score);
        this.score = score;
        return isChange;
    }

    public void ResetScore()
    {
        this.fScore = 0;
        this.score = 0;
    }

    public int GetScore()
    {
        return this.score;
    }

    public int GetHighScore()
    {
        return highScore;
    }

    public int GetCurrentScoreToLife()
    {
        return currentScoreToLife;
    }
    #endregion

    #region Achievements
    public void checkAndSubmitAchievements()
    {
    }


    #endregion

    #region LIFECONTINUE
    /// <summary>
    /// Example: carry-over 30, score 250 and scoreToLife 100 give 280, so two lives are granted and
    /// 80 is stored for the next game.
    /// </summary>
    public int CalculateScore()
    {
        currentScoreToLife += score;
        int noOfLife = 0;
        while (currentScoreToLife >= scoreToLife)
        {
            currentScoreToLife -= scoreToLife;
            noOfLife++;
        }
        PlayerPrefs.SetInt("currentScoreToLife", currentScoreToLife);
        return noOfLife;
    }

    /// <summary>
    /// The counter steps down from 3, and the first two calls return true. When it reaches zero it
    /// is set to numOfRateLoop and saved, and false is returned.
    /// </summary>
    public bool UseContinue()
    {
        currentUseContinue--;
        if (currentUseContinue <= 0)
        {
            currentUseContinue = numOfRateLoop;
            PlayerPrefs.SetInt("currentUseContinue", currentUseContinue);
            return false;
        }
        else
        {
            PlayerPrefs.SetInt("currentUseContinue", currentUseContinue);
            return true;
        }
    }

    /// <summary>
    /// Maps the continue counter to a heart cost: 3 gives -1, 2 gives 1, 1 gives 3, and any other
    /// value gives 3.
    /// </summary>
    public int GetNoOfContinue()
    {
        int noOfContinue = 3;
        switch (currentUseContinue)
        {
            case 3:
                noOfContinue = -1;
                break;
            case 1:
                noOfContinue = 3;
                break;
            case 2:
                noOfContinue = 1;
                break;
        }
        return noOfContinue;
    }

    public void resetContinue()
    {
        currentUseContinue = 3;
        PlayerPrefs.SetInt("currentUseContinue", currentUseContinue);
    }

    /// <summary>
    /// Counts only while the RETURN_DIALOG preference is 1, its default. Every numOfRateLoop-th
    /// call returns true and restarts the count, and the count is saved each time.
    /// </summary>
    public bool CountdownRate()
    {
        if (PlayerPrefs.GetInt("RETURN_DIALOG", 1) == 1)
        {
            countToDisplayRating--;
            if (countToDisplayRating <= 0)
            {
                countToDisplayRating = numOfRateLoop;
                PlayerPrefs.SetInt("countToDisplayRating", countToDisplayRating);
                return true;
            }
            else
            {
                PlayerPrefs.SetInt("countToDisplayRating", countToDisplayRating);
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    #endregion

}
