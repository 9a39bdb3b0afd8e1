/*
 * Runs the main menu scene: on start it sets the menu music, plays an entry animation and, through
 * the scene transition, swaps the right-side object for the side menu. Settings, help and store
 * are panels shown one at a time while the camera slides right by one screen width; BackToHome
 * slides it back and replays the entry animation. Input is blocked through NotificationUI during
 * the entry animation and for 0.5 seconds after opening a panel or the leaderboard.
 */
using UnityEngine;
using System.Collections;

public class MainMenuUI : MonoBehaviour {

	/// <summary>
	/// Filled by a scene search on the first read of instance.
	/// </summary>
	private static MainMenuUI _instance;

	public static MainMenuUI instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<MainMenuUI>();
			}
			return _instance;
		}
	}

	public GameObject settings;
	public GameObject help;
	public GameObject store;
	public GameObject mainmenu;

	public GameObject sidemenu;
	public GameObject rightMost;
	public GameObject camera;

	public GameObject singleMode;
	public GameObject friendsMode;

	public GameObject helpBtn;
	public GameObject storeBtn;
	public GameObject leaderboardBtn;
	public GameObject settingsBtn;

	public GameObject particleSingleModePrefab;
	public GameObject particleSingleModePrefab2;
	public Transform singleModeSaved;
	/// <summary>
	/// Local position single mode is put back to before each entry animation.
	/// </summary>
	public Vector3 singleModeSavedPosition;

	void Start() {
		NotificationUI.instance.DisableUI(false);
		Common.stateMusicBG = Common.StateMusic.Menu;
		Audio.instance.PlayTheme(0f);
		PlayStartAnim();
		sidemenu.SetActive(false);
		rightMost.SetActive(true);

		TransitionScene.instance.TransitionIn (ActiveSideMenu, 5f);
		Navigation.instance.currentMenu = Navigation.NavigationMenu.MainMenu;
	}

	void Update () {
	}

	//on complete center the sidemenu
	public void ActiveSideMenu() {
		sidemenu.SetActive(true);
		rightMost.SetActive(false);
	}
	
	/// <summary>
	/// Restores the right-side layout, loads the game scene and clears navigation to Unknown, which
	/// InGameUI's Start turns into StartMenu.
	/// </summary>
	public void SingleMode(){
		Audio.instance.PlaySound(Audio.instance.menu_start);
		Common.stateMusicBG = Common.StateMusic.Continue;
		Audio.instance.PlayTheme(0f);

		sidemenu.SetActive(false);
		rightMost.SetActive(true);
		SceneManager.instance.LoadMainGame(false);
		DisableUI();
		Navigation.instance.currentMenu = Navigation.NavigationMenu.Unknown;
		FlurryPlugin.getInstance().log("Play");
	}

	/// <summary>
	/// Shows only a notice and resets the side layout; no scene is loaded.
	/// </summary>
	public void FriendsMode(){
		NotificationUI.instance.AddNotification("Friends mode will be available soon!");
		Audio.instance.PlaySound(Audio.instance.menu_start);
		sidemenu.SetActive(false);
		rightMost.SetActive(true);
	}

	/// <summary>
	/// Each Open method lights its button sprite, shows its panel and hides the other two, starts
	/// the panel's animation, moves the camera out and blocks input for 0.5 seconds.
	/// </summary>
	public void OpenSettings(){
		settingsBtn.GetComponent<UISprite>().enabled = true;
		settings.SetActive(true);
		help.SetActive(false);
		store.SetActive(false);
		settings.GetComponent<SettingsMenuUI>().OnPlayAnimation();
		CameraMoving(true);
		Navigation.instance.currentMenu = Navigation.NavigationMenu.SideMenu;
		DisableUI();
		Invoke("EnableUI",0.5f);
	}

	public void OpenHelp(){
		helpBtn.GetComponent<UISprite>().enabled = true;
		settings.SetActive(false);
		help.SetActive(true);
		store.SetActive(false);
		help.GetComponent<HelpUI>().OnPlayAnimation();
		CameraMoving(true);
		Navigation.instance.currentMenu = Navigation.NavigationMenu.SideMenu;
		DisableUI();
		Invoke("EnableUI",0.5f);
	}

	public void OpenStore(){
		FlurryPlugin.getInstance().log("Shop");
		storeBtn.GetComponent<UISprite>().enabled = true;
		settings.SetActive(false);
		help.SetActive(false);
		store.SetActive(true);
		store.GetComponent<StoreMenuUI>().OnPlayAnimation();
		CameraMoving(true);
		Navigation.instance.currentMenu = Navigation.NavigationMenu.SideMenu;
		DisableUI();
		Invoke("EnableUI",0.5f);
	}

	/// <summary>
	/// The leaderboard opens only through SceneManager's connection check; camera and panels stay
	/// put.
	/// </summary>
	public void OpenLeaderboard(){
		leaderboardBtn.GetComponent<UISprite>().enabled = true;
		SceneManager.instance.CheckInternetConnection(RENVATEC_API.instance.OpenLeaderboard, true);
		DisableUI();
		Invoke("EnableUI",0.5f);
	}

	public void BackToHome(){
		HideAds();
		CameraMoving(false);
		PlayStartAnim();
		Navigation.instance.currentMenu = Navigation.NavigationMenu.MainMenu;
	}

	/// <summary>
	/// true moves the camera to local x equal to the screen width, false back to 0, each over one
	/// second.
	/// </summary>
	void CameraMoving(bool outside){
		if(outside){
			iTween.MoveTo(camera, iTween.Hash("position", new Vector3(ScreenResolution.instance.screenWidth,0f,0f) , "time",1f , "islocal", true));
		}
		else{
			iTween.MoveTo(camera, iTween.Hash("position", new Vector3(0f,0f,0f) , "time",1f , "islocal", true));
		}
	}

	public void DisplayAds(){
		RENVATEC_API.instance.DisplayBannerIfNotPurchase (true, true);
	}

	public void HideAds(){
		RENVATEC_API.instance.DisplayBannerIfNotPurchase (false, true);
	}

	void DisableUI () {
		NotificationUI.instance.DisableUI(true);
	}
	
	void EnableUI() {
		NotificationUI.instance.DisableUI(false);
	}

	/// <summary>
	/// Each MoveFrom flies an element in from the given local position to where it sits, after its
	/// delay: single mode at 0.5 s, store and leaderboard at 1.3 s, help and settings at 1.5 s,
	/// each taking 1 s. Particles appear at 0.9 s and EndAllAnimations runs at 1.5 s.
	/// </summary>
	public void PlayStartAnim(){
		NotificationUI.instance.DisableUI(true);		
		// MoveFrom ends at the current position, so this sets where single mode lands.
		singleMode.transform.localPosition = singleModeSavedPosition; 

		playFloatingAnim(false);

		iTween.MoveFrom(helpBtn, iTween.Hash("position",new Vector3(-1275f,-680f,0f), "time", 1f, "easetype", iTween.EaseType.easeOutCubic,"isLocal",true, "delay", 1.5f, "oncomplete", "Move_FE", "oncompletetarget", gameObject, "oncompleteparams", helpBtn));
		iTween.MoveFrom(storeBtn, iTween.Hash("position",new Vector3(-1275f,-680f,0f), "time", 1f, "easetype", iTween.EaseType.easeOutCubic,"isLocal",true, "delay", 1.3f, "oncomplete", "Move_FE", "oncompletetarget", gameObject, "oncompleteparams", storeBtn));
		iTween.MoveFrom(leaderboardBtn, iTween.Hash("position",new Vector3(-929f,-668f,0f), "time", 1f, "easetype", iTween.EaseType.easeOutCubic,"isLocal",true, "delay", 1.3f, "oncomplete", "Move_FE", "oncompletetarget", gameObject, "oncompleteparams", leaderboardBtn));
		iTween.MoveFrom(settingsBtn, iTween.Hash("position",new Vector3(-929f,-668f,0f), "time", 1f, "easetype", iTween.EaseType.easeOutCubic,"isLocal",true, "delay", 1.5f, "oncomplete", "Move_FE", "oncompletetarget", gameObject, "oncompleteparams", settingsBtn));

		iTween.MoveFrom(singleMode, iTween.Hash("position",new Vector3(-1217f,-860f,0f), "time", 1f, "easetype", iTween.EaseType.easeOutCubic,"isLocal",true, "delay", 0.5f, "oncomplete", "Move_FE", "oncompletetarget", gameObject, "oncompleteparams", singleMode));

		StartCoroutine(InstanceParticle(0.9f, singleModeSaved, particleSingleModePrefab));
		StartCoroutine(InstanceParticle(0.9f, singleModeSaved, particleSingleModePrefab2));

		Invoke("EndAllAnimations", 1.5f);
	}

	/// <summary>
	/// Waits delay seconds, then spawns prefab at go's position turned 160 degrees about z.
	/// </summary>
	IEnumerator InstanceParticle(float delay, Transform go, GameObject prefab){
		yield return new WaitForSeconds(delay);
		GameObject game = (GameObject)Instantiate(prefab, go.position, Quaternion.identity);
		game.transform.localEulerAngles = new Vector3(0f,0f,160f);
	}

	public void Move_FE(GameObject parent){
	}

	void EndAllAnimations(){
		NotificationUI.instance.DisableUI(false);
		playFloatingAnim(true);

		SceneManager.instance.CheckInternetConnectionWithoutNotify(RENVATECManager.instance.Connect, false);
	}

	/// <summary>
	/// false stops floating and enables Motion; true starts floating, undraws the tails and
	/// disables Motion, so the two never run together.
	/// </summary>
	void playFloatingAnim(bool flag){
		if(flag) {
			singleMode.GetComponent<Floating>().StartAnim();
			singleMode.GetComponent<Motion>().undrawTails();
			singleMode.GetComponent<Motion>().enabled = !flag;
		} else {
			singleMode.GetComponent<Floating>().isFloat = flag;
			singleMode.GetComponent<Motion>().enabled = !flag;
		}
	}
	public void smallButtonSound(){
		Audio.instance.PlaySound(Audio.instance.menu_smallButton);
	}

	public void startButtonSound(){
		Audio.instance.PlaySound(Audio.instance.menu_start);
	}

	public void backButtonSound(){
		Audio.instance.PlaySound(Audio.instance.menu_backButton);
	}
}
