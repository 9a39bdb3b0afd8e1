/*
 * Persistent hub that survives scene loads and fronts the Facebook, AdMob, Unity Ads, in-app
 * purchase and Google Play services. Awake caches the sibling components, so they must sit on the
 * same GameObject, and starts billing with RENVATEC_API.IAP_ITEMS. Facebook sharing is serialised
 * by isSharing: ShareFB sets it and Callback clears it after reporting the result through
 * CallBackShareFB.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;

public class RENVATECManager : MonoBehaviour {
	
	private static RENVATECManager _instance;
	
	FBCustom facebook;
	AdMobBannerInterstitial admobInterstutial;
	AdMobBanner admobBanner;
	IAPCustom inAppPurchase;
	UnityAds unityads;
	
	public RENVATEC_API renvatec;
	
	public bool allowShareFB = false;
	
	public delegate void OnCallBackShareFBDelegate(bool success);
	public event OnCallBackShareFBDelegate CallBackShareFB;
    public delegate void OnLeaderboardLoaded();
    public event OnLeaderboardLoaded OpenLeaderboardCallback;

    bool isSharing = false;
	
	public static RENVATECManager instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<RENVATECManager>();
			
			return _instance;
		}
	}
	
	void Awake () {
		DontDestroyOnLoad(transform.gameObject);
		facebook = GetComponent<FBCustom>();
		admobBanner = GetComponent<AdMobBanner>();
		admobInterstutial = GetComponent<AdMobBannerInterstitial>();
		inAppPurchase = GetComponent<IAPCustom>();
		unityads = GetComponent<UnityAds>();
		
		InitIAP(RENVATEC_API.IAP_ITEMS);
	}
	
	void Start () {
	}
    
    /// <summary>
    /// Returns allowShareFB, starting a Facebook share first when it is true.
    /// </summary>
    public bool Share(string mess, Texture2D texture)
    {
        if(allowShareFB)
            ShareFB();
		
		if(!allowShareFB)
			return false;
			
		return true;
    }
	
	public void GetScreenshot()
	{
		facebook.SaveScreenshot();
	}

	public void ShareFB()
	{
		// A second request while a share is running is dropped until Callback resets the flag.
		if (!isSharing) {
			isSharing = true;
			facebook.LoginAndShare(string.Empty);
		}
	}

	public void Sharing()
	{
		NotificationUI.instance.AddNotificationWithoutButton(MessageCustom.instance.FACEBOOK_SHARING);
	}
	
	/// <summary>
	/// A null result, which SetShared passes for init or login failures, and a non-empty Error both
	/// report failure with false; any other result reports success with true.
	/// </summary>
	public void Callback(FBResult result)
	{
        Debug.Log("Called back " + result);
        if(result == null)
		{
			NotificationUI.instance.AddNotification(MessageCustom.instance.FACEBOOK_FAIL_SHARE_MSG);
			CallBackShareFB(false);
		}
		else if (!string.IsNullOrEmpty(result.Error))
		{
			NotificationUI.instance.AddNotification(MessageCustom.instance.FACEBOOK_FAIL_SHARE_MSG);
			CallBackShareFB(false);
		}
		else
		{
			NotificationUI.instance.AddNotification(MessageCustom.instance.FACEBOOK_SUCCESS_SHARE_MSG);
			CallBackShareFB(true);
		}

        // Cleared on every path so the next ShareFB can start.
        isSharing = false;
	}
	
	public void SetShared()
	{
		Callback(null);
	}
	
	/// <summary>
	/// show false hides the banner whatever isTop says; show true picks top or bottom placement.
	/// </summary>
	public void DisplayBanner(bool show,bool isTop)
	{
		if(show)
		{
			if(isTop)
			{
				admobBanner.ShowBannerTop();
			}
            else
            {
			    admobBanner.ShowBannerBottom();
            }
		}
		else
		{
			admobBanner.HideBanner();
		}
	}

    public void DisplayInterstitial(bool show)
    {
        // Passing false does nothing here.
        if (show)
        {
            admobInterstutial.ShowBanner();
        }
    }
	
	public void showUnityAds(UnityAds.UnityAdsCallback callback)
	{
		unityads.ShowAds(callback);
	}

    public void Connect()
    {
        OpenGooglePlay();
    }

    public void OpenGameCenter()
    {
        IOSNative.instance.Init();
        GameCenterManager.init();
    }

    public void OpenGooglePlay()
    {
        Singletone<GooglePlayConnection>.instance.connect();
        // Each call adds the leaderboard-loaded listener again.
        Singletone<GooglePlayManager>.instance.addEventListener("leaderboards_loeaded", OnLeaderBoardsLoaded);
    }

    public void OpenLeaderBoard(string leaderboardname)
    {
        Debug.Log("OpenLeaderBoard " + leaderboardname);

        // When not connected, a connection is started and the leaderboard is shown after a fixed
        // 5-second wait, without checking that the connection succeeded.
        if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
        {
            OpenGooglePlay();

            StartCoroutine(OpenLeaderBoardDirectly(leaderboardname));
        }
        else
        {
            Singletone<GooglePlayManager>.instance.showLeaderBoard(leaderboardname);
            if (OpenLeaderboardCallback != null)
            {
                OpenLeaderboardCallback();
            }
        }
    }

    public IEnumerator OpenLeaderBoardDirectly(string leaderboardname)
    {
        yield return new WaitForSeconds(5);

        Singletone<GooglePlayManager>.instance.showLeaderBoard(leaderboardname);

        if (OpenLeaderboardCallback != null)
        {
            OpenLeaderboardCallback();
        }
    }

    public void OnLeaderBoardsLoaded()
    {
        // Copies the current player's all-time global score for LEADER_BOARD_ID into GameData; a
        // missing board or score changes nothing.
        GPLeaderBoard leader = Singletone<GooglePlayManager>.instance.GetLeaderBoard(RENVATEC_API.LEADER_BOARD_ID);
        if (leader != null)
        {
            GPScore score = leader.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
            if (score != null)
            {
                Debug.Log("finish get score " + score.score);
                GameData.instance.setScoreFromLeaderboard(score.score);
            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if(SceneManager.debugMode)
                Debug.Log("Resume ");
            // Re-authenticates 2 seconds after each resume; Invoke looks the method up by name, so
            // renaming checkAuthen breaks this without a compile error.
            Invoke("checkAuthen", 2.0f);
        }
    }

    void checkAuthen()
    {
        Singletone<GooglePlayConnection>.instance.authen();
    }

    public void OpenAchievement()
    {
        Singletone<GooglePlayManager>.instance.showAchivmentsUI();
    }

    public void SubmitAchievement(string goal)
    {
    }
	
	/// <summary>
	/// Needs the IAPCustom component cached in Awake; products are passed straight to
	/// IAPCustom.init.
	/// </summary>
	public void InitIAP(List<string> products = null)
	{
		inAppPurchase.init(products);
	}
}
