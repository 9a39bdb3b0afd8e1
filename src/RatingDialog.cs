using UnityEngine;

/// <summary>
/// Asks the player to rate the game. Agreeing opens the rating page and sets RETURN_DIALOG to 0, so
/// GameData.CountdownRate asks no more.
/// </summary>
public class RatingDialog : MonoBehaviour {
	private static RatingDialog _instance;

	public string question;

	public static RatingDialog instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<RatingDialog>();
			
			return _instance;
		}
	}

	public void ShowRating()
	{
		NotificationUI.instance.AddNotificationWithOptions(question, Rate);
	}

	void Rate()
	{
		IOSNativeUtility.RedirectToAppStoreRatingPage();
		PlayerPrefs.SetInt("RETURN_DIALOG", 0);
	}
}
