/*
 * Opens the App Store rating page through a native call, made only on an iPhone player after
 * IOSNative.CheckState runs.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class IOSNativeUtility  {

		[DllImport ("__Internal")]
	    private static extern void _redirectToAppStoreRatingPage();


		public static void RedirectToAppStoreRatingPage() {
			IOSNative.CheckState ();
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				_redirectToAppStoreRatingPage();
			}
		}
    
}
