/*
 * Handles the Android back key by acting on the current menu, and records Home or Menu key presses
 * so that a later resume can report an interrupted ad. Other code reaches the object through a
 * lazily found static instance and reads or sets currentMenu. A cooldown keeps one held key from
 * firing the menu action again on the next frames.
 */
using UnityEngine;

public class Navigation : MonoBehaviour {
    private static Navigation _instance;
    public static Navigation instance
    {
        get
        {
            if (_instance == null) {
                _instance = FindObjectOfType<Navigation> ();
            }
            return _instance;
        }
    }

    public enum NavigationMenu{
        Unknown,MainMenu,SideMenu,StartMenu,PauseMenu,Ingame,Gameover
    }
    public NavigationMenu currentMenu;
    // Use this for initialization
    void Start () {
            
    }

    // Update is called once per frame
    float maxDelay = 2f;
    /// <summary>
    /// Starts at zero, so on the first frame it is counted below zero and reset to maxDelay, which
    /// arms the back key from the next frame.
    /// </summary>
    float delayInactive;
    void Update () {

        if (Application.platform == RuntimePlatform.Android) {
            // GetKey is true on every frame the key is held, so the exact equality lets the action
            // run only while the cooldown is full.
            if (Input.GetKey (KeyCode.Escape) && delayInactive == maxDelay) {
                switch (currentMenu) {
                case NavigationMenu.MainMenu:
                    NotificationUI.instance.AddNotificationWithOptions ("Are you sure to quit game?", () => {
                        Application.Quit ();
                    });
                    break;
                case NavigationMenu.SideMenu:
                    MainMenuUI.instance.BackToHome ();
                    break;
                case NavigationMenu.StartMenu:
                    InGameUI.instance.ReturnToMainMenu ();
                    break;
                case NavigationMenu.PauseMenu:
                    InGameUI.instance.GiveUpPause ();
                    break;
                case NavigationMenu.Ingame:
                    break;
                case NavigationMenu.Gameover:
                    InGameUI.instance.ReturnToMainMenu ();
                    break;
                default:
                    break;
                }
                // Starting the countdown here also triggers the next check in the same frame: with
                // maxDelay 2 and 0.02 s frames the value reaches 1.96 this frame, then drops 0.02
                // per frame and resets to 2 after about two seconds.
                delayInactive -= Time.deltaTime;
            }
            if (delayInactive < maxDelay) {
                delayInactive -= Time.deltaTime;
            }
            if (delayInactive < 0f) {
                delayInactive = maxDelay;
            }
            if(Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Menu)){
                pressedHome = true;
            }
                
        }
        if(Application.platform == RuntimePlatform.IPhonePlayer){
            if(Input.GetKey(KeyCode.Home)){
                pressedHome = true;
            }
        }
    }

    bool pressedHome;
    /// <summary>
    /// On resume after a recorded Home or Menu press, RENVATEC_API can treat a still-running ad as
    /// failed; clearing the flag keeps later resumes from repeating this.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)  {
        if (!pauseStatus) {
            if(pressedHome){
                RENVATEC_API.instance.handleAdsGamePause();
                pressedHome = false;
            }
        }
    }
}
