/*
 * Controls scene loading and device quality. Awake picks a quality level from screen height, then
 * marks a test run when started in a game scene or else starts the move to the menu. Entering the
 * game can wait for an internet check and, when asked, a Google Play sign-in check, each
 * continuing through a callback. Scene loads run inside TransitionScene transitions and are
 * followed by unloading unused assets and a garbage collection. On small screens mainScene and
 * menuScene switch to their low-quality names.
 */
#pragma warning disable 0168
using UnityEngine;
using System;

public class SceneManager : MonoBehaviour {
    private static SceneManager _instance = null;
    public static SceneManager instance
    {
        get
        {
            if (_instance == null) {
                _instance = FindObjectOfType<SceneManager> ();
            }
            return _instance;
        }
    }

    public bool isMultiplayer;
    public PlayerData hostData;
    public bool isTestVersion;

    public static bool debugMode = false;

    public static bool isSetEndCapSnake;
    /// <summary>
    /// CheckAuthentication shows its login-failure notice only when this is false.
    /// </summary>
    private bool isFirstLoad = true;

    // Use this for initialization
    void Awake () {
        // Runs first so that mainScene and menuScene hold their low-quality names before
        // LoadMainMenu can use them.
        SetQuality ();
        if (UnityEngine.Application.loadedLevelName.Equals (TagHelper.scene_main) || UnityEngine.Application.loadedLevelName.Equals (TagHelper.scene_main_low)) {
            GameObject.Find ("Test").SetActive (true);
            isTestVersion = true;
        } else {
            LoadMainMenu ();
            isTestVersion = false;
        }
        
    }
	void Start () {
    }

    private void SetQuality(){    
        // Starts at level 2 and lowers it: a screen height below TagHelper.medium_quality gets
        // level 0 and the low scenes, one below TagHelper.high_quality gets level 1, and anything
        // higher keeps 2.
        QualitySettings.SetQualityLevel(2,true);    
        if (Screen.currentResolution.height < TagHelper.medium_quality) {
            QualitySettings.SetQualityLevel (0, true);    
            
            mainScene = TagHelper.scene_main_low;
            menuScene = TagHelper.scene_menu_low;

            isLowDevice = true;
        } else if (Screen.currentResolution.height < TagHelper.high_quality) {
            QualitySettings.SetQualityLevel (1, true);    
        }
        
        Application.targetFrameRate = TagHelper.targetFPS;
        qualityLevel = QualitySettings.GetQualityLevel ();
    }


    public bool isLowDevice;
    float deltaTime; 
	void Update () {
       
        // Moving average of frame time: each frame moves it 10% toward the latest delta, so 0.016
        // with a 0.026 s frame becomes 0.017.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}
    int fps;
    int qualityLevel;
    public void LoadMainMenu(){
        // Hands LoadMainMenuInternal to the transition instead of loading the scene at once.
        TransitionScene.instance.TransitionIn (LoadMainMenuInternal, 5f);
    }
    public void LoadMainGame(bool ismultiplayer){
        isMultiplayer = ismultiplayer;
        // Multiplayer must pass the internet and Google Play sign-in checks before the transition;
        // single player goes straight to it.
        if (isMultiplayer) {
            CheckInternetConnection (LoadMainGameInternal, true);
        } else {
            LoadMainGameInternal ();
        }
    }
    private void LoadMainMenuInternal(){
        Application.LoadLevel (menuScene);
        Resources.UnloadUnusedAssets ();
        System.GC.Collect ();
    }
    private void LoadMainGameInternal(){
        TransitionScene.instance.TransitionOut (LoadMainGameOfficial, 3f);
    }
    private void LoadMainGameOfficial(){
        // Skips the load when the game scene is already open, as in a test run started there.
        if (!Application.loadedLevelName.Equals (mainScene)) {
            Application.LoadLevel (mainScene);
            Resources.UnloadUnusedAssets ();
            System.GC.Collect ();
        }
    }
    public delegate void CallBackInternet();
    /// <summary>
    /// The three checks share one flow and differ only on failure: this one gives
    /// callbackNotInternet to the failure notice, the next shows the notice alone, and the
    /// WithoutNotify one shows nothing. In each, DisableUI(false) runs after the result.
    /// </summary>
    public void CheckInternetConnection(CallBackInternet callback, NotificationUI.CallbackNotification callbackNotInternet, bool isCheckAuthen){
        
        InternetChecker.instance.StartCheck ((success)=>{
            if (debugMode) {
                Debug.Log ("Callback internet checking success "+success+" - "+isCheckAuthen);
            }
            if (success) {
                if (isCheckAuthen) {
                    CheckAuthentication (callback);
                }
                else {
                    callback ();
                }
            } else {
                NotificationUI.instance.AddNotification(MessageCustom.instance.INTERNET_CONNECTION_FAIL,callbackNotInternet);
            }
            NotificationUI.instance.DisableUI(false);
        });
       
    }

    public void CheckInternetConnection(CallBackInternet callback, bool isCheckAuthen){
        
        InternetChecker.instance.StartCheck ((success)=>{
            if (debugMode) {
                Debug.Log ("Callback internet checking success "+success+" - "+isCheckAuthen);
            }
            if (success) {
                if (isCheckAuthen) {
                    CheckAuthentication (callback);
                }
                else {
                    callback ();
                }
            } else {
                NotificationUI.instance.AddNotification(MessageCustom.instance.INTERNET_CONNECTION_FAIL);
            }
            NotificationUI.instance.DisableUI(false);
        });
       
    }
    public void CheckInternetConnectionWithoutNotify(CallBackInternet callback, bool isCheckAuthen){
        
        InternetChecker.instance.StartCheck ((success)=>{
            if (debugMode) {
                Debug.Log ("Callback internet checking success "+success+" - "+isCheckAuthen);
            }
            if (success) {
                if (isCheckAuthen) {
                    CheckAuthentication (callback);
                }
                else {
                    callback ();
                }
            }
            NotificationUI.instance.DisableUI(false);
        });

    }
    /// <summary>
    /// When not connected the callback does not run; OpenGooglePlay starts sign-in, and the action
    /// must be asked for again afterwards.
    /// </summary>
    public void CheckAuthentication(CallBackInternet callback){
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
            callback ();
        } else {
            RENVATECManager.instance.OpenGooglePlay ();
            if (!isFirstLoad) {
                NotificationUI.instance.AddNotification (MessageCustom.instance.GOOGLEPLAY_LOGIN_FAIL);
            }
        }
    }

    /// <summary>
    /// Field initializers run before Awake, so SetQuality can replace these defaults.
    /// </summary>
    string mainScene = TagHelper.scene_main;
    string menuScene = TagHelper.scene_menu;
}
