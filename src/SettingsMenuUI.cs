/*
 * Settings screen for toggling sound, music and vibration through Audio. On Start, FirstLoadScene
 * puts each button's cross mark in place for every setting that is off. OnPlayAnimation staggers
 * the entry: the three buttons scale up from zero at 0.2, 0.4 and 0.6 s, the home button slides in
 * from x = screenWidth, and the light sprite fades in over 2 s.
 */
using UnityEngine;

public class SettingsMenuUI : MonoBehaviour {

	public GameObject sound;
	public GameObject music;
	public GameObject vibrate;
	public GameObject light;
	public GameObject home;
	
	// Use this for initialization
	void Start () {
		FirstLoadScene();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnPlayAnimation()
	{
		iTween.ScaleFrom(sound,
		                 iTween.Hash("scale", new Vector3(0f,0f,0f), "islocal", true,
		                             "time", 1f,"easetype", iTween.EaseType.easeInOutQuad,
		                             "delay", 0.2f));

		iTween.ScaleFrom(music,
		                 iTween.Hash("scale", new Vector3(0f,0f,0f), "islocal", true,
		                             "time", 1f,"easetype", iTween.EaseType.easeInOutQuad,
		                             "delay", 0.4f));

		iTween.ScaleFrom(vibrate,
		                 iTween.Hash("scale", new Vector3(0f,0f,0f), "islocal", true,
		                             "time", 1f,"easetype", iTween.EaseType.easeInOutQuad,
		                             "delay", 0.6f));

		// MoveFrom starts the home button at x = screenWidth in local space and moves it back to
		// where it already is, keeping its y.
		iTween.MoveFrom(home, iTween.Hash("position", new Vector3(ScreenResolution.instance.screenWidth, home.transform.localPosition.y, 0f), "islocal", true,
		                                  "time", 1f,"easetype", iTween.EaseType.easeInOutQuad,
		                                  "delay", 0.2f));

		// Keeps the RGB values and sets alpha to 0, so the 2 s TweenAlpha fades in from fully
		// transparent.
		light.GetComponent<UI2DSprite>().color = new Color(light.GetComponent<UI2DSprite>().color.r, light.GetComponent<UI2DSprite>().color.g, light.GetComponent<UI2DSprite>().color.b, 0f);
		TweenAlpha.Begin(light, 2f, 1f);
	}

	public void ToggleSound() {
		Audio.instance.ToggleSound();
	}

	public void ToggleMusic() {
		Audio.instance.ToggleMusic();
    }

	public void ToggleVibrate() {
		Audio.instance.ToggleVibrate();
	}

	/// <summary>
	/// A setting that is on plays nothing, so its button keeps its default look.
	/// </summary>
	public void FirstLoadScene()
	{
		if(!Audio.instance.isVolumeSound)
		{
			UIPlayAnimation[] anims = sound.GetComponents<UIPlayAnimation>();
			
			for(int i = 0; i < anims.Length; ++i)
			{
				// Only animations whose target object is named "Cross" are played. Other
				// UIPlayAnimation components on the same button are left alone.
				if(anims[i].target.name.Equals("Cross"))
				{
					anims[i].Play(true);
				}
			}
		}

		if(!Audio.instance.isVolumeMusic)
		{
			UIPlayAnimation[] anims = music.GetComponents<UIPlayAnimation>();
			
			for(int i = 0; i < anims.Length; ++i)
			{
				if(anims[i].target.name.Equals("Cross"))
				{
					anims[i].Play(true);
				}
			}
		}

		if(!Audio.instance.isVibrate)
		{
			UIPlayAnimation[] anims = vibrate.GetComponents<UIPlayAnimation>();
			
			for(int i = 0; i < anims.Length; ++i)
			{
				if(anims[i].target.name.Equals("Cross"))
				{
					anims[i].Play(true);
				}
			}
		}
	}

	public void onoffSoundButton() {
		Audio.instance.PlaySound(Audio.instance.menu_onoffButton);
	}

	/// <summary>
	/// Each of these three helpers plays the same clip through a different Audio play method.
	/// </summary>
	public void onSoundButton() {
		Audio.instance.PlaySoundAnyway(Audio.instance.menu_onoffButton);
    }

	public void oppositeSoundButton() {
		Audio.instance.PlaySoundOpposite(Audio.instance.menu_onoffButton);
	}

	public void clickSoundButton() {
		Audio.instance.PlaySound(Audio.instance.click);
	}
}
