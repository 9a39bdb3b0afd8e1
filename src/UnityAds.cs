/*
 * Initializes Unity Ads at startup and shows an ad on request, passing the result to the callback
 * given with that request.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class UnityAds : MonoBehaviour {
    public string gameIDAndroid;
    public string gameIDiOS;

    public delegate void UnityAdsCallback(ShowResult result);
    public event UnityAdsCallback callbackUnityAds;

    void Awake(){
        if (Advertisement.isSupported) {
            Advertisement.allowPrecache = true;
            // The false argument turns test mode off.
            Advertisement.Initialize(gameIDAndroid,false);
        } else {
            Debug.Log ("Platform not supported");
        }
    }
    public void ShowAds(UnityAdsCallback callback){
        Debug.Log ("Show Ads");
        // The callback of this call replaces an earlier one, so the result reaches the screen that asked.
        callbackUnityAds = callback;
        var options = new ShowOptions { 
            pause = true,
            resultCallback = result =>
            {
                Debug.Log(result.ToString());
                if(callbackUnityAds != null){
                    callbackUnityAds(result);
                }
            }
        };
        // A null placement shows the default one, and pause = true pauses the game while the ad
        // plays.
        Advertisement.Show(null, options);
    }
}
