/*
 * Keeps a Flurry analytics session matching the app's lifetime: started on Start and on resume,
 * ended on pause and on destruction.
 */
using UnityEngine;


public class FlurryComponent : MonoBehaviour 
{
	string FLURRY_API = "YOUR_FLURRY_API_KEY";

	// Use this for initialization
	void Start () 
	{
		FlurryPlugin.getInstance().ApiKey = FLURRY_API;
		FlurryPlugin.getInstance().start();
	}
	
	void OnDestroy()
	{
	    FlurryPlugin.getInstance().end();
	}

	void OnApplicationPause(bool pause)
	{
		if(pause)
			FlurryPlugin.getInstance().end();
		else
		    FlurryPlugin.getInstance().start();
	}
}
