/*
 * Shows one modal popup at a time with no button, a middle OK button, or OK and Cancel, and keeps
 * one callback to run when OK is pressed. Each Add method hides the overlay, runs StartAnim, fills
 * in the text and button layout, and sets inNotification. Closing tweens the popup shut and
 * switches it off 0.25 s later; StartAnim cancels that pending switch-off. Assigning a callback
 * replaces any earlier one.
 */
using UnityEngine;

public class NotificationUI : MonoBehaviour 
{
	/// <summary>
	/// Filled on first access and searched for again if the cached object has been destroyed.
	/// </summary>
	private static NotificationUI _instance;
	
	public GameObject notification;
	public UILabel noti_title;

	public UIButton okButtonMiddle;
	public UIButton cancelButton;
	public UIButton okButton;
	
	public delegate void CallbackNotification();
	public event CallbackNotification callback;

	public GameObject overlay;
	public GameObject popup;

	/// <summary>
	/// True from an Add call until CloseNotification. While it is true, StartAnim does not replay
	/// the opening tween, so an open popup only has its text and buttons swapped.
	/// </summary>
	private bool inNotification = false;


	public static NotificationUI instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<NotificationUI>();  
			}  
			return _instance;  
		}
	} 

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	private void StartAnim()
	{
		// A popup opened while the last one closes cancels its pending Disable.
		CancelInvoke("Disable");
		if(!inNotification)
		{
			// The popup starts flat (y scale 0) and grows to full size in 0.25 s while the panel
			// fades from 0.1 to 1.
			popup.transform.localScale = new Vector3(1, 0, 1);
			TweenScale.Begin(popup, 0.25f, Vector3.one);
			gameObject.GetComponent<UIPanel>().alpha = 0.1f;
			TweenAlpha.Begin(gameObject, 0.25f, 1);
		}
	}

	private void EndAnim()
	{
		TweenAlpha.Begin(gameObject, 0.25f, 0);
		TweenScale.Begin(popup, 0.25f, new Vector3(1, 0, 1));
	}
	
	public void AddNotificationWithoutButton(string text)
	{
		DisableUI(false);
		StartAnim();
		notification.SetActive(true);
		noti_title.text = text;
		okButtonMiddle.gameObject.SetActive(false);
		okButton.gameObject.SetActive(false);
		cancelButton.gameObject.SetActive(false);

		inNotification = true;
	}

	/// <summary>
	/// Leaves callback untouched, so a callback stored earlier still fires when OK is pressed.
	/// </summary>
	public void AddNotification(string text)
	{
		DisableUI(false);
		StartAnim();
		notification.SetActive(true);
		noti_title.text = text;
		okButtonMiddle.gameObject.SetActive(true);
		okButton.gameObject.SetActive(false);
		cancelButton.gameObject.SetActive(false);
		
		inNotification = true;
	}

	public void AddNotification(string text, CallbackNotification func)
	{

		DisableUI(false);
		StartAnim();
		notification.SetActive(true);
		noti_title.text = text;
		okButtonMiddle.gameObject.SetActive(true);
		okButton.gameObject.SetActive(false);
		cancelButton.gameObject.SetActive(false);

		callback = func;
		inNotification = true;
	}

	public void AddNotificationWithOptions(string text, CallbackNotification func)
	{
		DisableUI(false);
		StartAnim();
		notification.SetActive(true);
		noti_title.text = text;
		okButtonMiddle.gameObject.SetActive(false);
		okButton.gameObject.SetActive(true);
		cancelButton.gameObject.SetActive(true);

		callback = func;
		inNotification = true;
	}

	public void CloseNotification()
	{
		DisableUI(false);
		EndAnim();
		inNotification = false;
		// The delay matches the 0.25 s closing tweens, so the object is switched off only once it
		// has faded out.
		Invoke("Disable", 0.25f);
	}

	private void Disable()
	{
		notification.SetActive(false);
	}

	public void OkAction()
	{
		// The popup starts closing before the callback runs. The callback is cleared before it
		// runs, so it fires at most once and a callback that opens another popup keeps its own.
		CloseNotification();

		// Call function back
		if(callback != null)
		{
			CallbackNotification func = callback;
			callback = null;
			func();
		}
	}

	/// <summary>
	/// The overlay's active state is set to flag, so false hides it.
	/// </summary>
	public void DisableUI(bool flag)
	{
		overlay.SetActive(flag);
	}

	public void SoundButton() {
		Audio.instance.PlaySound(Audio.instance.click);
	}
}
