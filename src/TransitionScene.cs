using UnityEngine;

/// <summary>
/// Fades the panel tagged Overlay in or out and runs one queued callback when the fade ends.
/// </summary>
public class TransitionScene : MonoBehaviour 
{
	public delegate void
		CallBackAfterTransitDelegate();		//business logic applied to the handler to be created by an event 

	public event CallBackAfterTransitDelegate CallbackAfterTransit;
	
	private static TransitionScene _instance;
	
	
	private UIPanel panel;
	
	private bool transitionOut;
	private bool transitionIn;
	private float speed;
	
	/// <summary>
	/// Looked up in the scene on first access and cached; null if no instance exists.
	/// </summary>
	public static TransitionScene instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(TransitionScene)) as TransitionScene;
			}
			return _instance;
		}
	}
	
	void Start () 
	{
	
	}
	
	void Update ()
	{
		if(transitionIn == true)
		{
			panel.alpha = Mathf.Lerp (panel.alpha, 1, Time.deltaTime*speed);
			
			// The lerp only approaches 1, so it snaps at 0.95 to let the fade finish.
			if(panel.alpha >= 0.95f)
			{
				panel.alpha = 1;
				transitionIn = false;
				
				if(CallbackAfterTransit != null)
				{
					// Cleared before running so each callback fires for one transition only, and a
					// callback that starts another transition keeps that one's callback.
					CallBackAfterTransitDelegate callback = CallbackAfterTransit;
					CallbackAfterTransit = null;
					callback();
					
				}
			}

		}else if(transitionOut == true)
		{
			panel.alpha = Mathf.Lerp (panel.alpha, 0, Time.deltaTime*speed);
			
			if(panel.alpha <= 0.05f)
			{
				transitionOut = false;
				panel.alpha = 0;
				
				if(CallbackAfterTransit != null)
				{
					CallBackAfterTransitDelegate callback = CallbackAfterTransit;
					CallbackAfterTransit = null;
					callback();
					
				}
			}
		}
	}
	
	public void TransitionIn(CallBackAfterTransitDelegate func, float speed)
	{
		if(FindPanel())
		{
			panel.alpha = 0;
			this.speed = speed;
			// Callbacks are added, not replaced, so starting a second fade before the first ends
			// makes both run together at the end.
			CallbackAfterTransit += func;
			
			transitionIn = true;
		}else{
			// Without an Overlay panel the callback runs at once, with no fade.
			func();
		}
	}
	
	public void TransitionOut(CallBackAfterTransitDelegate func, float speed)
	{
		if(FindPanel())
		{
			panel.alpha = 1;
			this.speed = speed;
			CallbackAfterTransit += func;
			
			transitionOut = true;
		}else{
			func();
		}
	}
	
	//I had to do this as there may not be the panel when certain scene is loaded right away
	bool FindPanel()
	{
		GameObject g = GameObject.FindWithTag("Overlay");
		if(g!= null){
			panel = g.GetComponent<UIPanel>();
			return true;
		}
		else
			return false;	
	}

}
