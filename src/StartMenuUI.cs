/*
 * Sets up the start panel for a first run or a retry and starts the game when its button is
 * pressed; isAgain picks RoadManager.startGame or RoadManager.again with their music and sounds.
 */
using UnityEngine;

public class StartMenuUI : MonoBehaviour {

	// GUI items
	public GameObject title;
	public UILabel labelStartBtn;
	public UISlider slider;
	public BoxCollider startBtnCollider;
	
	bool isAgain;
	/// <summary>
	/// Set one second after SetUpAgain; until then slider changes, including the 0.3 assigned
	/// there, make no rewind sound.
	/// </summary>
	bool isCompletelyLoadSlider;

	public float themeMusicDelayFirstStart = 0.2f;

	void Awake() {
		isAgain = false;
	}
	// Update is called once per frame
	void Update () {
	}

	
	/*
	 * set up the gui components for the start menu
	 * auto executed in InGameUI
	 */
	public void SetUpStart() {
		RENVATEC_API.instance.DisplayBannerIfNotPurchase(true, true);
		GetComponent<UIPanel>().alpha = 0f;
		// Button off and panel invisible until EnableBtn, reached through
		// InGameUI.EnableStartMenu, fades it in.
		startBtnCollider.enabled = false;
		isAgain = false;
		labelStartBtn.text = "Start";
		slider.gameObject.SetActive(false);
		title.SetActive(true);
	}
	public void SetUpAgain() {
		RENVATEC_API.instance.DisplayBannerIfNotPurchase(true, true);
		title.SetActive(false);
		startBtnCollider.enabled = true;
		isAgain = true;
		slider.value = 0.3f;
		slider.gameObject.SetActive(true);

		labelStartBtn.gameObject.SetActive(true);
		labelStartBtn.text = "Again";
		Invoke("FadeIn", 1f);
		Invoke("EndAnim", 1f);
	}

	void FadeIn() {
		TweenAlpha.Begin(gameObject, 0.5f, 1f);
	}

	void EndAnim() {
		isCompletelyLoadSlider = true;
	}
	/*
	 * on button play/again being pressed
	 * start the game
	 * excuted in start Ui's Button play / again
	 */
	public void StartGame() {	
		RENVATEC_API.instance.DisplayBannerIfNotPurchase(false, true);
		// Cleared so slider moves during play stay silent until the next SetUpAgain.
		isCompletelyLoadSlider = false;
		InGameUI.instance.LoadIngame();

		if(isAgain){
			Common.stateMusicBG = Common.StateMusic.GameNotPrelude;
			Audio.instance.PlayTheme(0f);
			RoadManager.instance.again();
			Audio.instance.PlaySound(Audio.instance.ingame_retryButton);
		}
		else {
			// first slider launch is prelude
			RoadManager.instance.startGame();
			Audio.instance.PlaySound(Audio.instance.ingame_startButton);
			Audio.instance.PlaySoundDelay(Audio.instance.inGame_GetReady, 1f);
			Common.stateMusicBG = Common.StateMusic.Game;
			Audio.instance.PlayTheme(themeMusicDelayFirstStart);
		}
	}

	public void EnableBtn(){
		startBtnCollider.enabled = true;
		TweenAlpha.Begin(gameObject, 0.5f, 1f);
	}

	public void OnChangeSlider(){
		if(isCompletelyLoadSlider) {
			Audio.instance.PlaySoundOnlyNotPlay(Audio.instance.rewind);
		}
	}
}
