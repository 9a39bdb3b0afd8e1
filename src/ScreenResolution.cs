/*
 * Works out the screen width in a space where the height is 1920 units and moves the side menu to
 * that x position on Awake.
 */
using UnityEngine;

public class ScreenResolution : MonoBehaviour {
	private static ScreenResolution _instance;

	public float screenWidth;
	public float screenHeight;
	public GameObject sideMenu;

	public static ScreenResolution instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<ScreenResolution>();
			
			return _instance;
		}
	}
	
	void Awake () {
		// Example: a 1920x1080 screen gives round(1920*1920/1080) = 3413, minus 5 = 3408.
		screenWidth = Mathf.Round(Screen.width  * 1920f / Screen.height) - 5;
		screenHeight = Screen.height;
		Debug.Log ("Screen " + screenWidth);
		UpdateWidgets ();
	}

	void Update () {
	}

	void UpdateWidgets() {
		sideMenu.transform.localPosition = new Vector3(screenWidth, 0, 0);
	}

	void OnCompleteCameraMoving() {
		camera.GetComponent<MotionBlur>().enabled = true;
	}
}
