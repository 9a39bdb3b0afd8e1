/*
 * Slides the home object in from x equal to the screen width, over one second after a half-second
 * delay.
 */
using UnityEngine;

public class HelpUI : MonoBehaviour {
	public GameObject home;
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void OnPlayAnimation()
	{		
		iTween.MoveFrom(home, iTween.Hash("position",new Vector3(ScreenResolution.instance.screenWidth,home.transform.localPosition.y,0),"islocal",true,"time",1f,"easetype",iTween.EaseType.easeInOutQuad,"delay",0.5f));
	}
}
