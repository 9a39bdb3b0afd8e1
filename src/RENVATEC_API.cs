/*
 * Menus and game screens call this object, and it relays their requests to the ad, social,
 * leaderboard and store services. Awake subscribes share, leaderboard and purchase callbacks and
 * OnDestroy removes them, so each scene's object receives only its own results. Purchase results
 * arrive in OnProductBought, which saves the no-ads flag or credits hearts through StoreMenuUI.
 * Rewarded ad results arrive in OnViewAdsCallback, which adds a heart in game or notifies the
 * store in the menu. isShowingAds ties showUnityAds to handleAdsGamePause, which Navigation calls
 * when the app resumes after the Home key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Scene-side front for ads, leaderboard, sharing and in-app purchases. It hands itself to the
/// scene's RENVATECManager in Awake and forwards most calls to it.
/// </summary>
public class RENVATEC_API : MonoBehaviour {
    #region Attributes
    public const string LEADER_BOARD = "LEADER_BOARD";
    public const string LEADER_BOARD_ID = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// The initializer reads the SKU constants declared below; constants are compile-time values,
    /// so their order of declaration does not matter.
    /// </summary>
    static public List<string> IAP_ITEMS = new List<string> {
        PREMIUM_VERSION_ITEM,
        HEARTS_ITEM_10,
        HEARTS_ITEM_25,
        HEARTS_ITEM_100
    };
    public const string PREMIUM_VERSION_ITEM="com.belsano.snakyline.noads";
    public const string HEARTS_ITEM_10 = "com.belsano.snakyline.10hearts";
    public const string HEARTS_ITEM_25 = "com.belsano.snakyline.25hearts";
    public const string HEARTS_ITEM_100 = "com.belsano.snakyline.100hearts";

    static RENVATEC_API _instance;
    /// <summary>
    /// The object is looked up lazily in the loaded scene, and this returns null if no RENVATEC_API
    /// exists there.
    /// </summary>
    public static RENVATEC_API instance
    {
        get
        {
            if (_instance == null) {
                _instance = FindObjectOfType<RENVATEC_API> ();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Set by showUnityAds and cleared in OnViewAdsCallback; handleAdsGamePause uses it to turn an
    /// ad interrupted by the Home key into a Failed result.
    /// </summary>
    private bool isShowingAds;
    /// <summary>
    /// Public and only read and reset in this class: when true, an in-game ad result calls
    /// InGameUI.LoadPause(false) before clearing it.
    /// </summary>
    public bool isInContinueMenu;
    /// <summary>
    /// This is static, so it outlives scene reloads. The price listener is then added once per
    /// process, while each new RENVATEC_API still subscribes its own purchase callbacks.
    /// </summary>
    static bool isChecked;
    #endregion

    #region Methods Monobehavior
    void Start () {
	
	}
    void Awake()
    {
        // This throws if no object carries the scene tag or if that object lacks an RENVATECManager.
        GameObject.FindWithTag(TagHelper.scene_tag).GetComponent<RENVATECManager>().renvatec = this;

        // Only the callback subscription is guarded against a missing manager; RegisterEventIAP
        // below runs either way.
        if (RENVATECManager.instance != null) {            
            RENVATECManager.instance.CallBackShareFB += CallbackShareFacebook;
            RENVATECManager.instance.OpenLeaderboardCallback += OpenLeaderBoardCallback;
        }
        RegisterEventIAP ();
    }
    void OnDestroy()
    {
        // Removes exactly the handlers Awake added, so the managers stop calling into this object
        // once it is destroyed.
        if (RENVATECManager.instance != null) {            
            RENVATECManager.instance.CallBackShareFB -= CallbackShareFacebook;
            RENVATECManager.instance.OpenLeaderboardCallback -= OpenLeaderBoardCallback;
        }
        UnRegisterIAP ();
    }
    #endregion

    #region Social Module
    /// <summary>
    /// Compares with the loaded scene's name; OnViewAdsCallback uses it to tell the two menu
    /// scenes, normal and low quality, from the game scene.
    /// </summary>
    private bool CheckCurrentScene(string name)
    {
        return Application.loadedLevelName.Equals (name);
    }
    public void Share()
    {
        FlurryPlugin.getInstance().log("Social share");

        RENVATECManager.instance.ShareFB();
    }
    public void CallbackShareFacebook(bool success){
    }
    public void TakeAndSaveScreenshot()
    {
        RENVATECManager.instance.GetScreenshot();
    }
    #endregion

    #region Ads Module
    /// <summary>
    /// A bought no-ads item overrides the request: with it, show true still calls
    /// DisplayBanner(false, isTop).
    /// </summary>
    public void DisplayBannerIfNotPurchase(bool show,bool isTop){
        if (isPurchasedAds ()) {
            RENVATECManager.instance.DisplayBanner(false,isTop);
        } else {
            RENVATECManager.instance.DisplayBanner(show,isTop);
        }
    }
    /// <summary>
    /// Follows the banner rule: once no-ads is bought, false is always passed.
    /// </summary>
    public void DisplayInterstitialIfNotPurchase(bool show){
        if (isPurchasedAds ()) {
            RENVATECManager.instance.DisplayInterstitial(false);
        } else {
            RENVATECManager.instance.DisplayInterstitial(show);
        }

    }
    /// <summary>
    /// The result later reaches OnViewAdsCallback, from the ad system or from handleAdsGamePause if
    /// the app is resumed after Home first.
    /// </summary>
    public void showUnityAds(){
        RENVATECManager.instance.showUnityAds(OnViewAdsCallback);
        isShowingAds = true;
    }

    /// <summary>
    /// If an ad was still marked as showing, it is reported as Failed, so the same notice and
    /// in-game follow-up run as for an ad that failed.
    /// </summary>
    public void handleAdsGamePause(){
        Debug.Log ("handleAdsGamePause isShowingAds "+isShowingAds);
        if (isShowingAds) {
            OnViewAdsCallback (UnityEngine.Advertisements.ShowResult.Failed);
        }
    }

    /// <summary>
    /// isShowingAds is cleared first so that a later handleAdsGamePause cannot report this ad a
    /// second time. A finished ad goes to StoreMenuUI in the menu scenes and adds one heart in
    /// game.
    /// </summary>
    private void OnViewAdsCallback(UnityEngine.Advertisements.ShowResult result){
        isShowingAds = false;
        switch (result) {
            case UnityEngine.Advertisements.ShowResult.Failed:
                if (SceneManager.debugMode) {
                    Debug.Log ("OnViewAdsCallback , result Failed");
                }
                // The in-game follow-up runs only when the notification invokes this callback,
                // while the Finished case acts at once.
                NotificationUI.instance.AddNotification (MessageCustom.instance.UNITY_ADS_RESULT_FAIL,() =>{
                    if(!(CheckCurrentScene(TagHelper.scene_menu) || CheckCurrentScene(TagHelper.scene_menu_low))){
                        if(isInContinueMenu){
                            InGameUI.instance.LoadPause(false);
                        }
                        isInContinueMenu = false;
                    }

                });
                break;

            case UnityEngine.Advertisements.ShowResult.Finished:
                // Reward the user for watching the ad to completion.
                if (SceneManager.debugMode) {
                    Debug.Log ("OnViewAdsCallback , result Finished");
                }
                NotificationUI.instance.CloseNotification ();
                if (CheckCurrentScene (TagHelper.scene_menu) || CheckCurrentScene (TagHelper.scene_menu_low)) {
                        StoreMenuUI.instance.ShownAds ();
                } else {
                    GameData.instance.IncreaseHearts(1);
                    if (isInContinueMenu) {
                        InGameUI.instance.LoadPause (false);
                    }
                    isInContinueMenu = false;
                }
                FlurryPlugin.getInstance().log("Free life by watching ads");
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                if (SceneManager.debugMode) {
                    Debug.Log ("OnViewAdsCallback , result Skipped");
                }
                NotificationUI.instance.AddNotification (MessageCustom.instance.UNITY_ADS_RESULT_SKIP,() =>{
                    if(!(CheckCurrentScene(TagHelper.scene_menu) || CheckCurrentScene(TagHelper.scene_menu_low))){
                        if(isInContinueMenu){
                            InGameUI.instance.LoadPause(false);
                        }
                        isInContinueMenu = false;
                    }
                });
                break;
        }
    }
    #endregion

    #region LeaderBoard Module
    /// <summary>
    /// Goes straight to GooglePlayManager rather than through RENVATECManager.
    /// </summary>
    public void SaveScoreOnCloud(int score){
        GooglePlayManager.instance.submitScore (LEADER_BOARD, score);
    }
    public void OpenLeaderBoardCallback()
    {
        NotificationUI.instance.CloseNotification ();
    }
    /// <summary>
    /// Shows a buttonless connecting notice that stays until OpenLeaderBoardCallback closes it when
    /// the manager reports back.
    /// </summary>
    public void OpenLeaderboard(){
        FlurryPlugin.getInstance().log("Leaderboard");

        NotificationUI.instance.AddNotificationWithoutButton (MessageCustom.instance.STORE_CONNECTING);
        RENVATECManager.instance.OpenLeaderBoard (LEADER_BOARD);
    }
    #region Achievements Association
    public void SubmitAchievement(string goal){
        RENVATECManager.instance.SubmitAchievement (goal);
    }
    #endregion

    #endregion

    #region IAP Module

    /// <summary>
    /// When isTestIABilling is true, OnProductBought runs at once with the SKU and skips the store;
    /// otherwise the store reports back through the same method via CallBackProductBought.
    /// </summary>
    public void BuyHearts10(){
        if (isTestIABilling) {
            OnProductBought (HEARTS_ITEM_10);
        } else {
            IAPCustom.instance.buyItem(HEARTS_ITEM_10);                
        }
    }
    public void BuyHearts25(){
        if (isTestIABilling) {
            OnProductBought (HEARTS_ITEM_25);
        } else {
            IAPCustom.instance.buyItem(HEARTS_ITEM_25);
        }
    }
    public void BuyHearts100(){
        if (isTestIABilling) {
            OnProductBought (HEARTS_ITEM_100);
        } else {
            IAPCustom.instance.buyItem(HEARTS_ITEM_100);
        }
    }

    bool isTestIABilling;
    /// <summary>
    /// Awake calls this once per object, and UnRegisterIAP in OnDestroy removes the same two
    /// purchase handlers.
    /// </summary>
    public void RegisterEventIAP(){
        IAPCustom.instance.CallBackVerification += CallBackVerifyPurchase;
        IAPCustom.instance.CallBackProductBought += OnProductBought;
        if (!isChecked) {
            AndroidInAppPurchaseManager.instance.addEventListener("on_retrieve_produc_finished", UpdatePriceLocally);
        }
        isChecked = true;
    }
    public void UnRegisterIAP(){
        IAPCustom.instance.CallBackVerification -= CallBackVerifyPurchase;
        IAPCustom.instance.CallBackProductBought -= OnProductBought;
    }
    public void BuyNoAdsVersion()
    {
        if (isTestIABilling) {
            OnProductBought (PREMIUM_VERSION_ITEM);
        } else {
            IAPCustom.instance.buyItem(PREMIUM_VERSION_ITEM);
        }
    }
    public void RestoreIAP()
    {
    }

    /// <summary>
    /// The success notice is shown first, then the SKU is matched, so an unknown id only shows the
    /// notice. For example HEARTS_ITEM_25 leads to BoughtHearts(25).
    /// </summary>
    public void OnProductBought(string id){

        if (SceneManager.debugMode) {
            Debug.Log ("Is calling back, OnProductBought "+id);
        }
        NotificationUI.instance.AddNotification (MessageCustom.instance.TRANSACTION_SUCCESS);

        if (id == PREMIUM_VERSION_ITEM) {
            if(StoreMenuUI.instance != null){
                StoreMenuUI.instance.BoughtAds ();
            }
            GameData.instance.SavePurchaseAds();
            // The flag was just saved, so this hides the banner now.
            DisplayBannerIfNotPurchase (false,false);
        } else if (id == HEARTS_ITEM_10) {
            StoreMenuUI.instance.BoughtHearts(10);
        } else if (id == HEARTS_ITEM_25) {
            StoreMenuUI.instance.BoughtHearts(25);
        } else if (id == HEARTS_ITEM_100) {
            StoreMenuUI.instance.BoughtHearts(100);
        }
    }

    /// <summary>
    /// True if either the locally saved flag or the store's owned-item record shows the no-ads
    /// item.
    /// </summary>
    public bool isPurchasedAds(){
        return GameData.instance.GetPurchaseAds() || IAPCustom.instance.isPurchased (PREMIUM_VERSION_ITEM);
    }

    /// <summary>
    /// Clears the PlayerPrefs key and the IAP data, then asks an open store screen to check its
    /// items again.
    /// </summary>
    public void UnBoughtAds(){
        PlayerPrefs.SetInt("BoughtAds", 0);
        IAPCustom.instance.ClearData ();

        if (StoreMenuUI.instance != null) {
            StoreMenuUI.instance.CheckIAP();
        }
    }

    public void CallBackVerifyPurchase(){
        if (SceneManager.debugMode) {
            Debug.Log ("Is calling back, VerifyPurchase");
        }
    }
    /// <summary>
    /// Prices stay empty unless the inventory holds exactly four products, yet the store screen is
    /// still called and then gets four empty strings. With four products each price goes to the
    /// slot matching its SKU, and a SKU with no match leaves its slot empty.
    /// </summary>
    public void UpdatePriceLocally(){
        string removeAdsPrice = string.Empty;
        string heart10Price = string.Empty;
        string heart25Price = string.Empty;
        string heart100Price = string.Empty;
        if (AndroidInAppPurchaseManager.instance.inventory.products.Count == 4) {
            foreach(GoogleProductTemplate v in AndroidInAppPurchaseManager.instance.inventory.products){
                if(v.SKU.Equals(PREMIUM_VERSION_ITEM)){
                    removeAdsPrice = v.price;
                } else if(v.SKU.Equals(HEARTS_ITEM_10)){
                    heart10Price = v.price;
                } else if(v.SKU.Equals(HEARTS_ITEM_25)){
                    heart25Price = v.price;
                } else if(v.SKU.Equals(HEARTS_ITEM_100)){
                    heart100Price = v.price;
                }
            }
        }
        if (StoreMenuUI.instance != null) {
            StoreMenuUI.instance.UpdatePrice (removeAdsPrice,heart10Price,heart25Price,heart100Price);
        }
    }
    #endregion

}
