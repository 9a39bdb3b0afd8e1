/*
 * Shows a pause screen only while the road is running; unpausing fades it over 0.25 seconds and,
 * after 0.5, re-enables the in-game pause button and disables itself.
 */
using UnityEngine;
/*
 * Mainly for managing Paused Game
 */
public class PauseUI : MonoBehaviour {

	/*
	 * Setting to show PauseUI
	 */
	public UI2DSprite light_on;

	void OnEnable(){
		// Reset on every enable.
		light_on.color = new Color(1f,1f,1f,0.1f);
	}
	
	void Start () {
	}
	
	void Update () {
	}

	public void PauseGame() {
		if(RoadManager.instance.Running) {
			gameObject.SetActive(true);
			gameObject.GetComponent<UIPanel>().alpha = 0f;
			TweenAlpha.Begin(gameObject, 0.5f, 1f);
			RoadManager.instance.pause();
		}
	}

	public void UnPauseGame() {
		TweenAlpha.Begin(gameObject, 0.25f, 0f);
		RoadManager.instance.unpause();
		Invoke("DisablePauseUI", 0.5f);
	}

	private void DisablePauseUI() {
		InGameUI.instance.UnPauseReal();
		gameObject.SetActive(false);
	}

	public void  Home (){
		InGameUI.instance.ReturnToMainMenu();
	}
}
