/*
 * Drives the in-game scene's UI by switching which panels are active for the start screen,
 * tutorial, play, pause/continue, store and game over. Each Load method sets the panels, the music
 * state and Navigation.instance.currentMenu together. Start hides every panel, runs the scene
 * transition and calls LoadStart 0.1 seconds later, which shows either the tutorial or the start
 * menu. Score and heart labels are refreshed from GameData on screen changes, and the other UI
 * scripts reach this object through the lazily found static instance.
 */
using UnityEngine;
using PathologicalGames;

public class InGameUI : MonoBehaviour {

	/// <summary>
	/// Filled by a scene search on the first read of instance; if none is found the getter returns
	/// null and searches again on the next read.
	/// </summary>
	private static InGameUI _instance;

	public static InGameUI instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<InGameUI>();
			}
			return _instance;
		}
	}
	public PauseMenuUI PauseMenu;
	public StartMenuUI StartMenu;
	public GameObject IngameMenu;
	public GameOverUI GameoverMenu;
	public StoreMenuUI StoreMenu;
	public GameObject overlay;
	public GameObject tutorial;
	public PauseUI pauseGameUI;
	public UILabel score;
	public UILabel heart;
	public GameObject scoreObj;
	public GameObject livesObj;
	public GameObject prefabFly;
	public Camera cameraUI;
	public BoxCollider pauseBtn;
	public GameObject[] scorePlus;
	string scoreString;

	//Background support for unity UI (background image is rendered by a screen space camera instead of UIPanel)
	//LoadStart() turns on background Camera after the other elements are initialized
	[Tooltip("Background will be turn on after loading other elements")]
	public Camera backgroundCamera;

	/// <summary>
	/// World position of the store saved at scene start; EndStoreAnim puts the store back here
	/// after its slide-out moves it.
	/// </summary>
	Vector3 positionStore;

	#region UNITY_ASSIGN
	void Awake() {
		
	}
	
	void Start() {
		resetUI();
		// The callback sets the start menu as current only if nothing else has set navigation by
		// the time the transition calls it back.
		TransitionScene.instance.TransitionOut(delegate() {
			if(Navigation.instance.currentMenu == Navigation.NavigationMenu.Unknown) {
				Navigation.instance.currentMenu = Navigation.NavigationMenu.StartMenu;
			}
		}, 1f);
		Invoke("LoadStart", 0.1f);
	}

	void Update() {
	}
	#endregion



	void resetUI() {
		//Store menu will not child of IngameMenu. So, reset state gameobject as soon as InGame scene loaded
		positionStore = StoreMenu.transform.position;
		StartMenu.gameObject.SetActive(false);
		GameoverMenu.gameObject.SetActive(false);
		IngameMenu.SetActive(false);
		PauseMenu.gameObject.SetActive(false);
		pauseGameUI.gameObject.SetActive(false);
		StoreMenu.gameObject.SetActive(false);
	}

	#region UI_MANAGEMENT
	/// <summary>
	/// Chooses by RoadManager's tutorial flag; UnTutorial clears that flag and calls this again, so
	/// the second call takes the start-menu branch.
	/// </summary>
	public void LoadStart() {
		if(RoadManager.instance.isTutorial) {
			LoadTutorial();
		}
		else {
			// Switched off after 0.3 seconds so the fade started by UnTutorial can play first.
			Invoke("DisableTutorial", 0.3f);
			StartMenu.gameObject.SetActive(true);
			GameoverMenu.gameObject.SetActive(false);
			IngameMenu.SetActive(false);
			PauseMenu.gameObject.SetActive(false);
			pauseGameUI.gameObject.SetActive(false);
			StoreMenu.gameObject.SetActive(false);
			StartMenu.SetUpStart();
			overlay.SetActive(true);
			UpdateScore();
			UpdateHearts();
		}
		if(backgroundCamera != null) {
			//Support background image as Unity3D by rendering from screen spaces camera
			backgroundCamera.enabled = true;
		}
	}

	/// <summary>
	/// The start panel is made active at alpha 0 and SetUpAgain fades it in a second later; the
	/// pause button stays off until LoadIngame turns it back on.
	/// </summary>
	public void LoadAgain(){
		// change back menu theme to inGame theme
		Common.stateMusicBG = Common.StateMusic.None;
		Audio.instance.PlayTheme(0f);

		StartMenu.gameObject.SetActive(true);
		StartMenu.gameObject.GetComponent<UIPanel>().alpha = 0f;
		GameoverMenu.gameObject.SetActive(false);
		pauseGameUI.gameObject.SetActive(false);
		IngameMenu.SetActive(true);
		pauseBtn.enabled = false;
		StoreMenu.gameObject.SetActive(false);
		StartMenu.SetUpAgain();
		overlay.SetActive(true);
		UpdateScore();
		UpdateHearts();
		Navigation.instance.currentMenu = Navigation.NavigationMenu.Ingame;
	}

	public void LoadPauseFromBought(){
		LoadPause(false);
	}

	/// <summary>
	/// LoadPause switches the store off, so it is switched on again only to play its exit: a 0.5
	/// second fade to 0 while sliding to local x 1200, then EndStoreAnim hides it and restores
	/// positionStore.
	/// </summary>
	public void LoadPauseFromStore(){
		LoadPause(true);
		//active to play animation
		StoreMenu.gameObject.SetActive(true);
		StoreMenu.gameObject.GetComponent<UIPanel>().alpha = 1f;
		TweenAlpha.Begin(StoreMenu.gameObject, 0.5f, 0f);
		iTween.MoveTo(StoreMenu.gameObject, iTween.Hash("position", new Vector3(1200f, 0f, 0f), "isLocal", true, "time", 0.5f, "oncomplete", "EndStoreAnim", "oncompletetarget", gameObject));
	}
	private void EndStoreAnim(){
		StoreMenu.gameObject.SetActive(false);
		StoreMenu.gameObject.transform.position = positionStore;
	}
	public void LoadPause(bool isAnim){
		Common.stateMusicBG = Common.StateMusic.Continue;
		Audio.instance.PlayTheme(0f);
		UpdateHearts();
		PauseMenu.gameObject.SetActive(true);
		PauseMenu.InitPauseMenu(isAnim);
		GameoverMenu.gameObject.SetActive(false);
		IngameMenu.SetActive(true);
		StartMenu.gameObject.SetActive(false);
		pauseGameUI.gameObject.SetActive(false);
		overlay.SetActive(true);
		pauseBtn.enabled = false;
		StoreMenu.gameObject.SetActive(false);
		Navigation.instance.currentMenu = Navigation.NavigationMenu.PauseMenu;
	}

	public void LoadGameoverMenu(){
		Common.stateMusicBG = Common.StateMusic.Gameover;
		Audio.instance.PlayTheme(0f);
		GameoverMenu.gameObject.SetActive(true);

		GameoverMenu.InitGameOver(1f);

		IngameMenu.SetActive(false);
		StartMenu.gameObject.SetActive(false);
		pauseGameUI.gameObject.SetActive(false);
		StoreMenu.gameObject.SetActive(false);
		Navigation.instance.currentMenu = Navigation.NavigationMenu.Gameover;
	}

	/// <summary>
	/// The only method here that re-enables the pause button; the HUD fades from 0 to 1 over 0.5
	/// seconds.
	/// </summary>
	public void LoadIngame() {
		PauseMenu.gameObject.SetActive(false);
		overlay.SetActive(false);
		StartMenu.gameObject.SetActive(false);
		IngameMenu.SetActive(true);
		StoreMenu.gameObject.SetActive(false);
		pauseBtn.enabled = true;
		IngameMenu.GetComponent<UIPanel>().alpha = 0f;
		TweenAlpha.Begin(IngameMenu, 0.5f, 1f);
		UpdateScore();
		UpdateHearts();
		Navigation.instance.currentMenu = Navigation.NavigationMenu.Ingame;
	}

	/// <summary>
	/// The store slides in from local x 1200 to where it sits while fading in; navigation stays at
	/// Ingame.
	/// </summary>
	public void LoadStore() {
		FlurryPlugin.getInstance().log("Shop");
		PauseMenu.gameObject.SetActive(false);
		overlay.SetActive(false);
		StartMenu.gameObject.SetActive(false);
		IngameMenu.SetActive(true);
		StoreMenu.gameObject.SetActive(true);
		StoreMenu.gameObject.GetComponent<UIPanel>().alpha = 0f;
		TweenAlpha.Begin(StoreMenu.gameObject, 0.5f, 1f);
		iTween.MoveFrom(StoreMenu.gameObject, iTween.Hash("position", new Vector3(1200f, 0f, 0f), "isLocal", true, "time", 0.5f));
		StoreMenu.init();
		Navigation.instance.currentMenu = Navigation.NavigationMenu.Ingame;
	}

	public void GiveUpPause(){
		PauseMenu.Giveup();
	}

	public void PreBack(){
		Audio.instance.PlaySound(Audio.instance.menu_backButton);
	}

	/// <summary>
	/// Navigation is reset to Unknown, which lets the callback in Start set StartMenu the next time
	/// the game scene loads.
	/// </summary>
	public void ReturnToMainMenu() {
		Common.stateMusicBG = Common.StateMusic.Menu;
		RENVATEC_API.instance.DisplayBannerIfNotPurchase(false, true);
		RoadManager.instance.exit();
		EnableUI();
		SceneManager.instance.LoadMainMenu();
		Navigation.instance.currentMenu = Navigation.NavigationMenu.Unknown;
	}

	public void LoadTutorial(){
		tutorial.SetActive(true);
		TweenAlpha.Begin(tutorial, 0.5f, 1f);
		overlay.SetActive(true);
	}

	/// <summary>
	/// After the tutorial fades over 0.25 seconds, LoadStart reruns with the flag cleared, and
	/// EnableStartMenu makes the start button usable, since SetUpStart leaves it disabled.
	/// </summary>
	public void UnTutorial(){
		TweenAlpha.Begin(tutorial, 0.25f, 0f);
		overlay.SetActive(false);
		RoadManager.instance.isTutorial = false;
		LoadStart();
		EnableStartMenu();
	}

	private void DisableTutorial(){
		tutorial.SetActive(false);
	}
	#endregion

	/// <summary>
	/// The pause button stays off while paused; PauseUI calls UnPauseReal to turn it back on once
	/// its screen is gone.
	/// </summary>
	public void PauseReal(){
		pauseBtn.enabled = false;
		pauseGameUI.PauseGame();
	}

	public void UnPauseReal() {
		pauseBtn.enabled = true;
	}

	#region IN_GAME_UTIL
	public void UpdateHighscore(){
		GameoverMenu.UpdateBestScore();
	}

	private void OnApplicationPause(bool pause) {
		PauseReal();
	}

	//a bit hard coding here
	//depend on StartMenu's UISlider value
	public float getSliderVal(){
		// Adds a fixed 0.02, so the 0.3 set by SetUpAgain reads as 0.32.
		return StartMenu.slider.value + 0.02f;
	}

	public void EnableStartMenu(){
		StartMenu.EnableBtn();
	}
	public void UpdateScore() {
		scoreString = "" + GameData.instance.GetScore();
		score.text = scoreString;
	}

	public void UpdateHearts() {
		heart.text = "" + GameData.instance.GetCurrentHearts();
	}

	public void DisableUI() {
		NotificationUI.instance.DisableUI(true);
	}

	public void EnableUI() {
		NotificationUI.instance.DisableUI(false);
	}

	/// <summary>
	/// Maps the world position into the UI camera's space through screen coordinates, spawns a
	/// pooled fly effect there and sends it toward the score label carrying pointScore.
	/// </summary>
	public void EffectScoreCollecting(Vector3 pos, float pointScore) {
		Vector3 uiPosition = cameraUI.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(pos));
		Transform g = PoolManager.Pools["FlyScore"].Spawn(prefabFly.transform,uiPosition,Quaternion.identity);
		g.GetComponent<FlyEffect>().SetupAnimation(uiPosition, score.transform.position ,pointScore);	

	}

	/// <summary>
	/// Two labels take turns: if the first is still animating the second shows this gain, otherwise
	/// the first does; with both busy, the second restarts with the newer value.
	/// </summary>
	public void PlusScoreEffect(float score) {
		if(scorePlus[0].animation.isPlaying) {
			scorePlus[1].animation.Play();
			scorePlus[1].GetComponent<UILabel>().text = "+" + score;
		} else {
			scorePlus[0].animation.Play();
			scorePlus[0].GetComponent<UILabel>().text = "+" + score;
		}

	}
	#endregion
	public void smallButtonSound(){
		Audio.instance.PlaySound(Audio.instance.menu_smallButton);
	}

	public void playButtonSound(){
		Audio.instance.PlaySound(Audio.instance.click);
	}
}
