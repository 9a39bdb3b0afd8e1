/*
 * Store screen singleton for buying hearts or removing ads and for watching a video for one heart.
 * Start marks the no-ads button as bought or not and hides the restore button. OnPlayAnimation
 * slides the items in and then runs init, which refreshes the heart count and asks for prices.
 * Each buy or restore button shows a processing popup without buttons and passes the purchase
 * method to CheckInternetConnection with false. BoughtHearts and ShownAds add hearts to GameData
 * and refresh the label from it.
 */
using UnityEngine;

public class StoreMenuUI : MonoBehaviour {
	private static StoreMenuUI _instance;
	
	public GameObject buyHearts10;
	public GameObject buyHearts25;
	public GameObject buyHearts100;
	public GameObject noAds;
	public GameObject watch;
	public GameObject home;

	public UILabel priceHearts10;
	public UILabel priceHearts25;
	public UILabel priceHearts100;
	public UILabel priceAds;

	public GameObject restoreBtn;
	public UI2DSprite buyBtn;
	public UILabel buyBtnText;
	public UILabel heartNo;

	public static StoreMenuUI instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<StoreMenuUI>();  
			}  
			return _instance;  
		}
	} 

	// Use this for initialization
	void Start () {
		CheckIAP();
		restoreBtn.SetActive (false);
	}

	public void OnPlayAnimation()
	{
		// Items start from alternating sides, at x = -1036 or x = 859 in local space, and move
		// back to their placed positions in 1 s.
		iTween.MoveFrom(noAds, iTween.Hash("position", new Vector3(-1036f, noAds.transform.localPosition.y, 0f), "isLocal", true, "time", 1f));
		iTween.MoveFrom(buyHearts10, iTween.Hash("position", new Vector3(859f, buyHearts10.transform.localPosition.y, 0f), "isLocal", true, "time", 1f));
		iTween.MoveFrom(buyHearts25, iTween.Hash("position", new Vector3(-1036f, buyHearts25.transform.localPosition.y, 0f), "isLocal", true, "time", 1f));
		iTween.MoveFrom(buyHearts100, iTween.Hash("position", new Vector3(859f, buyHearts100.transform.localPosition.y, 0f), "isLocal", true, "time", 1f));
		iTween.MoveFrom(watch, iTween.Hash("position", new Vector3(-1036f, watch.transform.localPosition.y, 0f), "isLocal", true, "time", 1f));
		iTween.MoveFrom(home, iTween.Hash("position", new Vector3(ScreenResolution.instance.screenWidth, home.transform.localPosition.y, 0f), "islocal", true,
		                                  "time", 1f,"easetype", iTween.EaseType.easeInOutQuad,
		                                  "delay", 0.5f));
		// Runs after the tweens start, so the heart count and prices refresh each time the store
		// animates in.
		init ();
	}

	public void init()
	{
		heartNo.text = GameData.instance.GetCurrentHearts ().ToString ();
		RENVATEC_API.instance.UpdatePriceLocally ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{

	}

	/// <summary>
	/// Sets the no-ads button to bought or unbought from the stored purchase state. Without this
	/// call it keeps whatever look it had before.
	/// </summary>
	public void CheckIAP()
	{
		if(RENVATEC_API.instance.isPurchasedAds())
		{
			BoughtAds();
		} else {
			UnBoughtAds();
		}
	}

	public void RestoreIAP() {
		// The popup has no button, so the user cannot dismiss it; it stays up until some other
		// code closes it.
		NotificationUI.instance.AddNotificationWithoutButton(MessageCustom.instance.TRANSACTION_PROCESSING); 
		SceneManager.instance.CheckInternetConnection(RENVATEC_API.instance.RestoreIAP, false);
		Audio.instance.PlaySound(Audio.instance.click);
	}

	public void BuyNoAds() {
		NotificationUI.instance.AddNotificationWithoutButton(MessageCustom.instance.TRANSACTION_PROCESSING);
		SceneManager.instance.CheckInternetConnection(RENVATEC_API.instance.BuyNoAdsVersion, false);
		Audio.instance.PlaySound(Audio.instance.click);
	}

	public void BuyHeart10() {
    	NotificationUI.instance.AddNotificationWithoutButton(MessageCustom.instance.TRANSACTION_PROCESSING);
		SceneManager.instance.CheckInternetConnection(RENVATEC_API.instance.BuyHearts10, false);
		Audio.instance.PlaySound(Audio.instance.click);
	}

	public void BuyHeart25() {
		NotificationUI.instance.AddNotificationWithoutButton(MessageCustom.instance.TRANSACTION_PROCESSING);
		SceneManager.instance.CheckInternetConnection(RENVATEC_API.instance.BuyHearts25, false);
		Audio.instance.PlaySound(Audio.instance.click);
	}

	public void BuyHeart100() {
    	NotificationUI.instance.AddNotificationWithoutButton(MessageCustom.instance.TRANSACTION_PROCESSING);
		SceneManager.instance.CheckInternetConnection(RENVATEC_API.instance.BuyHearts100, false);
		Audio.instance.PlaySound(Audio.instance.click);
	}

	/// <summary>
	/// Unlike the buy buttons, this shows no processing popup first.
	/// </summary>
	public void WatchFreeVideo() {
		SceneManager.instance.CheckInternetConnection(RENVATEC_API.instance.showUnityAds, false);
		Audio.instance.PlaySound(Audio.instance.click);
	}

	/// <summary>
	/// An empty argument leaves that label unchanged, so a caller can update only some prices. For
	/// example, UpdatePrice("", "0.99", "", "") changes only priceHearts10. Arguments must not be
	/// null, because Equals is called on each one.
	/// </summary>
	public void UpdatePrice(string pAds, string pHearts10, string pHearts25, string pHearts100) {

		if(!pAds.Equals(string.Empty))
		{
			priceAds.text = pAds;
		}

		if(!pHearts10.Equals(string.Empty))
		{
			priceHearts10.text = pHearts10;
		}

		if(!pHearts25.Equals(string.Empty))
		{
			priceHearts25.text = pHearts25;
		}

		if(!pHearts100.Equals(string.Empty))
		{
			priceHearts100.text = pHearts100;
		}
	}

	/// <summary>
	/// Turning off the collider stops the button from taking clicks, and the gray tint and "Bought"
	/// text show that state; UnBoughtAds reverses all three.
	/// </summary>
	public void BoughtAds() {
		buyBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
		buyBtn.color = Color.gray;
		buyBtnText.text = "Bought";
	}
	
	public void UnBoughtAds() {
		buyBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
		buyBtn.color = Color.white;
		buyBtnText.text = "Unlock";
	}

	public void BoughtHearts(int no) {
		GameData.instance.IncreaseHearts(no);
		// The label is read back from GameData rather than computed, so it shows the stored total.
		heartNo.text = GameData.instance.GetCurrentHearts().ToString();
	}

	public void ShownAds()
	{
		// A finished video always grants exactly one heart.
		GameData.instance.IncreaseHearts(1);
		heartNo.text = GameData.instance.GetCurrentHearts().ToString();
	}

}
