using UnityEngine;

/// <summary>
/// Tells a callback whether the device is online before a store, ad, leaderboard or share call.
/// </summary>
public class InternetChecker : MonoBehaviour {
	private static InternetChecker _instance;

	public delegate void Internet(bool success);

	public static InternetChecker instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<InternetChecker>();
			
			return _instance;
		}
	}

	public void StartCheck(Internet callback)
	{
		callback(Application.internetReachability != NetworkReachability.NotReachable);
	}
}
