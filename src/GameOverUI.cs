/*
 * Runs the game-over screen: InitGameOver fills the score and heart labels from GameData, picks
 * the game-over or new-high-score heading, saves the high score and starts the fade-in. One second
 * after the given delay, PlayScoreBarAnimation asks GameData how many lives the score earned.
 * Update then moves the progress bar toward its target, flies a heart to the lives counter for
 * each earned life and re-enables the in-game UI when done. The newlives, percent, addpercent and
 * playAnimHeart fields carry that state between frames, with newlives at -1 meaning idle. Button
 * handlers cover replay, menu, sharing and the leaderboard.
 */
using UnityEngine;

public class GameOverUI : MonoBehaviour {
	public UILabel score;
	public UILabel heartNum;
	public UILabel bestscore;
	public UILabel bestscoreBest;
	public UILabel lives;
	public UILabel endScore;
	public UILabel middleScore;
	public UI2DSprite overlayBar;
	public GameObject topBG;
	public GameObject botBG;
	public GameObject replayBtn;
	public GameObject shareBtn;
	public GameObject leaderboardBtn;
	public GameObject flyHeart;
	public GameObject hackBG;
	public Transform targetHeart;
	private Vector3 oldHeartPos;
	public Vector3 topBGPos;
	public Vector3 botBGPos;
	public GameObject gameoverText;
	public GameObject highscoreText;
	public UIWidget overlayForRating;
	public ParticleSystem[] particles;
	public float percent;
	public float addpercent = 0;
	private int newlives = -1;
	private bool playAnimHeart = false;
	public float themeMusicDelayContinue = 0.2f;

	void Awake()
	{
		topBGPos = topBG.transform.localPosition;
		botBGPos = botBG.transform.localPosition;
		// The middle label uses integer division, so a scoreToLife of 1001 shows 500; the fill
		// starts at current progress, e.g. 250 of 1000 gives 0.25.
		middleScore.text = (GameData.instance.scoreToLife/2).ToString();
		endScore.text = GameData.instance.scoreToLife.ToString();
		percent = GameData.instance.GetCurrentScoreToLife()*1.0f/GameData.instance.scoreToLife;
		overlayBar.fillAmount = percent;
		
		oldHeartPos = flyHeart.transform.position;
	}
	
	void Update()
	{
		// Each time the bar reaches its target, one pending life is used up. With 2 lives and a
		// 0.4 remainder the bar fills to 1, then to 1 again, then from 0 to 0.4, and two hearts
		// fly. A bar whose arrival sends the next heart waits until the heart in flight has landed.
		if(newlives >= 0)
		{
			// The in-game UI is kept disabled every frame while lives are still being counted.
			InGameUI.instance.DisableUI();
			float tmpdis = Mathf.Abs(percent - overlayBar.fillAmount);
			// Dividing deltaTime by the remaining gap makes each step cover about deltaTime, so
			// the bar moves roughly one full length per second; a gap of 0.5 with deltaTime 0.02
			// gives t 0.04 and a step of 0.02, and Lerp clamps t so a short gap lands exactly.
			overlayBar.fillAmount = Mathf.Lerp(overlayBar.fillAmount,percent,Time.deltaTime/tmpdis);
			// Within 0.03 of the target the bar snaps to it and counts one life off; when newlives
			// is 0 it goes on even while a heart is still flying.
			if((!playAnimHeart || newlives == 0) && Mathf.Abs(overlayBar.fillAmount - percent) < 0.03f)
			{
				overlayBar.fillAmount = percent;
				newlives--;
				if(newlives > 0)
				{
					percent = 1;
					overlayBar.fillAmount = 0;
					playAnimHeart = true;
					flyHeart.transform.position = oldHeartPos;
					flyHeart.SetActive(true);
				}
				else if(newlives == 0)
				{
					// The last heart restarts the bar from 0 toward the stored remainder, and
					// clearing addpercent lets the -1 branch finish on the next arrival.
					percent = addpercent;
					addpercent = 0;
					overlayBar.fillAmount = 0;
					playAnimHeart = true;
					flyHeart.transform.position = oldHeartPos;
					flyHeart.SetActive(true);
				}
				else if(newlives==-1 && addpercent==0) //finish calculation normal
				{
					EndAnimationFlyHeart();
				}
			}
		}
		
		if(playAnimHeart)
		{
			float tmpdis = (flyHeart.transform.position  - targetHeart.position ).magnitude;
			// The heart uses the same scheme as the bar, moving about one world unit per second
			// toward targetHeart.
			flyHeart.transform.position = Vector3.Lerp(flyHeart.transform.position,targetHeart.position,Time.deltaTime/tmpdis);
			if(sameVector(flyHeart.transform.position , targetHeart.position))
			{
				flyHeart.SetActive(false);
				playAnimHeart = false;
				FlurryPlugin.getInstance().log("Free life by sum up score");
				// A heart is credited only when the flying heart lands, not when the bar fills,
				// and the lives label is then refreshed from GameData.
				GameData.instance.IncreaseHearts(1);
				lives.text = GameData.instance.GetCurrentHearts().ToString();
				Audio.instance.PlaySound(Audio.instance.gameover_FullHeart);
				
				// A landing after newlives has dropped to -1 means no more hearts are due, so the
				// in-game UI is re-enabled from here as well.
				if(newlives < 0) //finish calculation
				{
					EndAnimationFlyHeart();
				}
			}
		}
	}
	
	private bool sameVector(Vector3 a, Vector3 b)
	{
		return (a-b).magnitude < 0.01f;
	}
	
	void DisableGO()
	{
		gameObject.SetActive(false);
	}
	
	void FadeOutAnim()
	{
		PlayAnimationButtonReverse();

		// The replay button shrinks at once while the panels wait 0.5 s and slide off over 0.5 s;
		// the object is deactivated after 2 s, after these tweens end.
		iTween.MoveTo(topBG, iTween.Hash("position",new Vector3(0,2000,0),"time",0.5f,"easetype",iTween.EaseType.easeInCubic,"isLocal",true,"delay",0.5f));
		iTween.MoveTo(botBG, iTween.Hash("position",new Vector3(0,-2000,0),"time",0.5f,"easetype",iTween.EaseType.easeInCubic,"isLocal",true,"delay",0.5f));
		iTween.ScaleTo(replayBtn, iTween.Hash("scale",Vector3.zero,"time",0.5f,"easetype",iTween.EaseType.easeInCubic,"isLocal",true,"delay",0));
		
		
		Invoke("DisableGO",2.0f);
	}
	
	void FadeInAnim(float delay)
	{
		// The positions saved in Awake are restored first because FadeOutAnim leaves the panels at
		// plus or minus 2000; MoveFrom then slides them in from there to these positions.
		topBG.transform.localPosition = topBGPos;
		botBG.transform.localPosition = botBGPos;
		replayBtn.transform.localScale = Vector3.one;
		iTween.MoveFrom(topBG, iTween.Hash("position",new Vector3(0,2000,0),"time",0.5f,"easetype",iTween.EaseType.easeOutCubic,"isLocal",true,"delay",delay));
		iTween.MoveFrom(botBG, iTween.Hash("position",new Vector3(0,-2000,0),"time",0.5f,"easetype",iTween.EaseType.easeOutCubic,"isLocal",true,"delay",delay));
		iTween.ScaleFrom(replayBtn, iTween.Hash("scale",Vector3.zero,"time",0.5f,"easetype",iTween.EaseType.easeOutCubic,"isLocal",true,"delay",delay+0.5));
		Invoke("PlayAnimationButton",delay+1f);
	}
	
	public void InitGameOver(float delay)
	{
		hackBG.SetActive(false);
		gameObject.GetComponent<UIPanel>().alpha = 1;
		InGameUI.instance.DisableUI();
		// Both checks use the score before SaveHighScore runs below, and a score equal to the best
		// counts as game over, not as a new high score.
		gameoverText.SetActive( GameData.instance.GetScore() <= GameData.instance.GetHighScore() );
		highscoreText.SetActive( GameData.instance.GetScore() > GameData.instance.GetHighScore() );
		if (GameData.instance.GetScore() > GameData.instance.GetHighScore())
		{
			for(int i=0;i<particles.Length;i++)
			{
				particles[i].renderer.sortingOrder = 2;
			}
			Audio.instance.PlaySound(Audio.instance.gameover_NewHighscore);
		}
		GameData.instance.SaveHighScore();
		score.text = GameData.instance.GetScore().ToString();
		bestscore.text = GameData.instance.GetHighScore().ToString();
		bestscoreBest.text = GameData.instance.GetHighScore().ToString();
		heartNum.text = GameData.instance.GetCurrentHearts().ToString();
		FadeInAnim(delay);
		
		// Scoring starts together with the button animations; until then newlives stays -1 and
		// Update does nothing.
		Invoke("PlayScoreBarAnimation",delay+1f);
		checkForRate();
	}
	
	public void UpdateBestScore()
	{
		bestscore.text = GameData.instance.GetHighScore().ToString();
		bestscoreBest.text = GameData.instance.GetHighScore().ToString();
	}
	
	private void checkForRate()
	{
		Debug.Log("checkForRate");
		if(GameData.instance.CountdownRate())
		{
			if(overlayForRating != null)
			{
				// Depth 100 raises the overlay while the rating dialog opens, and
				// checkForRate_HideOverlay drops it to -1 one second later; both steps skip a
				// missing overlay.
				overlayForRating.depth = 100;
			}
			RatingDialog.instance.ShowRating();
			Invoke("checkForRate_HideOverlay",1.0f);
		}
	}
	
	private void checkForRate_HideOverlay()
	{
		if(overlayForRating != null)
		{
			overlayForRating.depth = -1;
		}
	}
	
	private void PlayScoreBarAnimation()
	{
		// Setting newlives to 0 or more is what starts the bar loop in Update.
		newlives = GameData.instance.CalculateScore();
		percent = GameData.instance.GetCurrentScoreToLife()*1.0f/GameData.instance.scoreToLife;
		if(newlives > 0)
		{
			// With lives earned, the bar first fills to 1 and the leftover progress waits in
			// addpercent; 1 life with 0.3 left fills to 1, then runs from 0 to 0.3.
			addpercent = percent;
			percent = 1;
		}
		else
		{
			addpercent = 0;
		}
	}
	
	private void EndAnimationFlyHeart()
	{
		InGameUI.instance.EnableUI();
	}
	
	private void PlayAnimationButton()
	{
		hackBG.SetActive(true);
		shareBtn.animation.enabled = true;
		shareBtn.animation["shareBtnGameover"].speed = 1;
		shareBtn.animation.Play("shareBtnGameover");
		
		leaderboardBtn.animation.enabled = true;
		leaderboardBtn.animation["leaderboardBtnGameover"].speed = 1;
		leaderboardBtn.animation.Play("leaderboardBtnGameover");
	}
	
	private void PlayAnimationButtonReverse()
	{
		
		hackBG.SetActive(false);
		shareBtn.animation.enabled = true;
		shareBtn.animation["shareBtnGameover"].speed = -1;
		// A speed of -1 with time set to the clip length plays the clip from its end back to its
		// start, undoing the intro.
		shareBtn.animation["shareBtnGameover"].time = shareBtn.animation["shareBtnGameover"].length;		
		shareBtn.animation.Play("shareBtnGameover");
		
		leaderboardBtn.animation.enabled = true;
		leaderboardBtn.animation["leaderboardBtnGameover"].speed = -1;
		leaderboardBtn.animation["leaderboardBtnGameover"].time = leaderboardBtn.animation["leaderboardBtnGameover"].length;
		leaderboardBtn.animation.Play("leaderboardBtnGameover");
	}
	
	private void SaveScreenshot()
	{	
		RENVATEC_API.instance.TakeAndSaveScreenshot();
	}
	
	public void LoadMenu()
	{
		Audio.instance.PlaySound(Audio.instance.menu_backButton);
		SceneManager.instance.LoadMainMenu();
	}
	
	public void PreReplay()
	{
		Audio.instance.PlaySound(Audio.instance.ingame_retryButton);
		Common.stateMusicBG = Common.StateMusic.Game;
		Audio.instance.PlayTheme(themeMusicDelayContinue);
		Audio.instance.PlaySoundDelay(Audio.instance.inGame_GetReady,1);
		// PreReplay resets the road and queues the get-ready sound one second later, while
		// starting the road is done in Replay.
		RoadManager.instance.reset();
	}
	
	public void Replay()
	{
		RoadManager.instance.startGame();
		InGameUI.instance.LoadIngame();
		InGameUI.instance.EnableUI();
		FadeOutAnim();
	}
	
	public void Share()
	{
		
		SaveScreenshot();
		InGameUI.instance.DisableUI();
		// ShareDelay runs half a second after the screenshot request, with the in-game UI disabled
		// meanwhile; it then restores the UI and calls Share only if the internet check succeeds,
		// otherwise it shows a connection notice.
		Invoke("ShareDelay",0.5f);
	}
	
	private void ShareDelay()
	{
		InGameUI.instance.EnableUI();
		shareBtn.GetComponent<UISprite>().enabled = true;
		NotificationUI.instance.AddNotificationWithoutButton(MessageCustom.instance.FACEBOOK_SHARING);
		InternetChecker.instance.StartCheck(delegate(bool success) { 
					if(success){
						RENVATEC_API.instance.Share();
					}else{
						NotificationUI.instance.AddNotification(MessageCustom.instance.INTERNET_CONNECTION_FAIL);	
					}
				});
	}
	
	public void Leaderboard()
	{
		NotificationUI.instance.DisableUI(true);
		SceneManager.instance.CheckInternetConnection(RENVATEC_API.instance.OpenLeaderboard,true);
		
		leaderboardBtn.GetComponent<UISprite>().enabled = true;
	}
}
