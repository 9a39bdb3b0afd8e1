/*
 * Drives a Facebook photo share: initialise if needed, log out and log in again with email and
 * publish permissions, then post a PNG screenshot to me/photos. The image is a capture stored
 * earlier by SaveScreenshot or, when none exists, a fresh one. Init and login failures go through
 * SetShared and the API result goes through Callback, so RENVATECManager reports every outcome and
 * clears its sharing flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;

public class FBCustom : MonoBehaviour
{
	string message;
	string lastResponse;
	Texture2D texture;

    bool isCallback = true;
	
	void Start () {}

	void CallFBInit()
	{
		FB.Init(OnInitComplete, OnHideUnity);
	}
	
	private void OnInitComplete()
	{
		if(FB.IsInitialized)
		{
			CallFBLogin();
		}
		else
		{
			NotificationUI.instance.AddNotification(MessageCustom.instance.FACEBOOK_CANCEL_LOGIN_MSG);
			RENVATECManager.instance.SetShared();
		}
	}

	void OnHideUnity(bool isGameShown)
	{
	}
	
	void CallFBLogin() 
    {
        // Logs out before every login, so each share goes through a new login request.
        CallFBLogout();
		FB.Login("email,publish_actions", LoginCallback);
	}

	void LoginCallback(FBResult result) 
	{
		if(result.Error != null)
		{
			NotificationUI.instance.AddNotification(MessageCustom.instance.FACEBOOK_CANCEL_LOGIN_MSG);
			lastResponse ="Error Response:\n" + result.Error;
			RENVATECManager.instance.SetShared();
		}
		else if (!FB.IsLoggedIn)
		{
			NotificationUI.instance.AddNotification(MessageCustom.instance.FACEBOOK_CANCEL_LOGIN_MSG);
			lastResponse = "Login has been cancelled.";
			RENVATECManager.instance.SetShared();
		}
		else
		{
			lastResponse = "Login was successful!";
			Share();
		}
	}

    void CallFBLogout() 
	{
		FB.Logout();
	}

    public void SaveScreenshot()
    {
        StartCoroutine(TakeAndSaveScreenshot());
    }
    IEnumerator TakeAndSaveScreenshot()
    {
        // ReadPixels must run after rendering finishes, hence waiting for the end of the frame.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;

        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        // Frees the previous capture before keeping the new one, so only one stored texture exists
        // at a time.
        Destroy(texture);
        texture = tex;
    }

    IEnumerator TakeScreenshot()
	{
        yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;

		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		byte[] screenshot = tex.EncodeToPNG();
		// The texture is freed once encoded; this path keeps no capture for later shares.
		Destroy(tex);

		RENVATECManager.instance.Sharing();

		WWWForm wwwForm = new WWWForm();

		wwwForm.AddBinaryData("image", screenshot, "InteractiveConsole.png");

		FB.API("me/photos", HttpMethod.POST, Callback, wwwForm);
	}

    public void Callback(FBResult result)
    {
        // Requires RENVATECManager on the same GameObject.
        GetComponent<RENVATECManager>().Callback(result);
    }

    IEnumerator WaitForCallBack()
    {
        isCallback = false;
        yield return new WaitForSeconds(10.0f);

        Callback(null);

        isCallback = true;
    }
	
	void Share()
	{
        // With no stored capture, the current screen is captured and posted instead, without a
        // message field.
        if (texture == null)
        {
            StartCoroutine(TakeScreenshot());
        }
        else
        {
            byte[] screenshot = texture.EncodeToPNG();

            RENVATECManager.instance.Sharing();

            WWWForm wwwForm = new WWWForm();

            wwwForm.AddBinaryData("image", screenshot, "Result.png");

            wwwForm.AddField("message", MessageCustom.instance.FACEBOOK_SHARED_TEXT);

            FB.API("me/photos", HttpMethod.POST, Callback, wwwForm);

        }
		
	}

	public void LoginAndShare()
	{
		// Checks IsLoggedIn, whereas the string overload checks IsInitialized; in both, a logout
		// and fresh login follow before sharing.
		if(!FB.IsLoggedIn)
			CallFBInit();
		else
			CallFBLogin();
	}

	public void LoginAndShare(string mess)
	{
		message = mess;

		if(!FB.IsInitialized)
			CallFBInit();
		else
			CallFBLogin();
	}
}
