/*
 * Runs the continue prompt: a five second countdown drains a liquid gauge and fades the continue
 * button, and Giveup runs when it runs out. Continue spends hearts and resumes play, or opens the
 * store when no hearts are available; watching an ad stops the countdown. Leaving fades the panel
 * and disables it after the fade.
 */
using UnityEngine;

/*
 * Managing Pause Menu UI
 */
public class PauseMenuUI : MonoBehaviour {
	public UILabel currentHearts;
	public UILabel buyLbl;
	public GameObject watchAdsBtn;
	public BoxCollider continueButton;
	public UIPanel continueButtonPanel;
	public UILabel minusHeart;
	public UI2DSprite liquid;



	/// <summary>
	/// Seconds left; counts down from maxTime while startCountDown is set.
	/// </summary>
	float countTimer;
	bool startCountDown;
	float maxTime = 5.0f;

	void Awake() {
	}

	void Update() {
		if(startCountDown){
			countTimer -= Time.deltaTime;
			// Gauge and button alpha track the fraction left: 2 s left of 5 gives 0.4.
			liquid.fillAmount = countTimer / maxTime;
			continueButtonPanel.alpha = liquid.fillAmount;
			if(countTimer < 0){
				// Reset and flag cleared before Giveup so it fires once.
				countTimer = maxTime;
				startCountDown = false;
				Giveup();
			}
		}
	}
	/*
	 * continueing the game
	 * need to use hearts first; if player doesnt have hearts, buy hearts to continue
	 */
	public void Continue(){
		// Stopped first so the countdown cannot call Giveup while hearts are spent or the store
		// opens; the cost is GetNoOfContinue hearts, shown on minusHeart.
		startCountDown = false;
		if(GameData.instance.isAvailableHearts()){
			FlurryPlugin.getInstance().log("Continue");
			RENVATEC_API.instance.DisplayBannerIfNotPurchase(false, false);
			GameData.instance.UseHeart(GameData.instance.GetNoOfContinue());
			InGameUI.instance.LoadAgain();
			RoadManager.instance.continueGame();
			currentHearts.text = "" + GameData.instance.GetCurrentHearts();
			continueButton.gameObject.SetActive(false);
			minusHeart.gameObject.SetActive(true);
			minusHeart.text = "-" + GameData.instance.GetNoOfContinue();
			PlayEndAnim(1f);
			Audio.instance.PlaySound(Audio.instance.ingame_continueButton);
			// Input stays blocked until Disable runs after the one second fade.
			NotificationUI.instance.DisableUI(true);
		}
		else {
			BuyHeartToContinue();
		}
	}

	public void Giveup(){
		FlurryPlugin.getInstance().log("Giveup");
		startCountDown = false;
		InGameUI.instance.LoadGameoverMenu();
		RENVATEC_API.instance.DisplayBannerIfNotPurchase(false, false);
		PlayEndAnim(0.5f);
		Audio.instance.PlaySound(Audio.instance.ingame_giveupButton);
	}
	//if player got 0 hearts and try to buy a heart to continue
	public void BuyHeartToContinue(){
		Audio.instance.PlaySound(Audio.instance.click);
		InGameUI.instance.LoadStore();
	}

	public void WatchAds(){
		Audio.instance.PlaySound(Audio.instance.ingame_watchads);
		startCountDown = false;
		RENVATEC_API.instance.isInContinueMenu = true;
		SceneManager.instance.CheckInternetConnection(RENVATEC_API.instance.showUnityAds, ContinueCountdown, false);
	}

	public void ContinueCountdown(){
		startCountDown = true;
	}

	/// <summary>
	/// Called from InGameUI.LoadPause; turns back on what PlayEndAnim switched off and restarts the
	/// full countdown.
	/// </summary>
	public void InitPauseMenu(bool anim){
		buyLbl.text = "" + GameData.instance.GetNoOfContinue();
		buyLbl.fontSize = 100;
		buyLbl.transform.localPosition = new Vector3(0f, -30f, 0f);
		RENVATEC_API.instance.DisplayBannerIfNotPurchase(true, false);
		currentHearts.text = "" + GameData.instance.GetCurrentHearts();
		if(anim) {
			PlayStartAnim();
		}
		startCountDown = true;
		countTimer = maxTime;
		continueButtonPanel.alpha = 1f;
		minusHeart.gameObject.SetActive(false);
		continueButton.gameObject.SetActive(true);
		continueButton.enabled = true;
		watchAdsBtn.GetComponent<BoxCollider>().enabled = true;
	}

	//play animation when entering pause menu UI
	private void PlayStartAnim() {
		gameObject.GetComponent<UIPanel>().alpha = 0f;
		TweenAlpha.Begin(gameObject, 0.5f, 1f);
	}

	//play animation that exiting pause menu UI
	private void PlayEndAnim(float delay) {
		TweenAlpha.Begin(gameObject, delay, 0f);
		// Colliders go off during the fade so neither button can fire again.
		continueButton.enabled = false;
		watchAdsBtn.GetComponent<BoxCollider>().enabled = false;

		Invoke("Disable", delay);
	}

	//do after play animation done
	private void Disable(){
		NotificationUI.instance.DisableUI(false);
		gameObject.SetActive(false);
	}
}
