/*
 * Drives the background layers. In Parallax mode, while RoadManager reports running, each layer's
 * material texture scrolls vertically at its own speed. ColorMix and Round hide all layers. Init
 * sets up the current type, and switchBG cycles Parallax, ColorMix, Round and back to Parallax,
 * then calls Init again.
 */
using UnityEngine;

public class ScrollingBG : MonoBehaviour 
{
	public enum BackgroundType
	{
		Parallax,
		ColorMix,
		Round,
	}
	
	public BackgroundType backgroundType = BackgroundType.Parallax;
	
	public GameObject[] scrollBGs;
	/// <summary>
	/// Parallel to scrollBGs: speeds[i] drives mats[i].
	/// </summary>
	public float[] speeds;
	
	Material[] mats;
	
	int hueVal = 0;
	
	// Use this for initialization
	void Start () 
	{
		Init ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(RoadManager.instance.Running) 
		{
			switch(backgroundType)
			{
			// The offset is Time.time × speed mod 1. For example, speed 0.25 at 6 s gives 0.5, and
			// the modulo keeps the value in [0, 1).
			case BackgroundType.Parallax:
				// Shift the texture on the material over time
				for(int i = 0; i <mats.Length ; i ++)
					mats[i].SetTextureOffset ("_MainTex", new Vector2(0, Time.time * speeds[i] % 1) );
				break;
				
			case BackgroundType.ColorMix:
				break;
				
			case BackgroundType.Round:
				break;
			}
		}
	}
	
	void switchBG()
	{
		switch(backgroundType)
		{
		case BackgroundType.Parallax:
			backgroundType = BackgroundType.ColorMix;
			break;
			
		case BackgroundType.ColorMix:
			backgroundType = BackgroundType.Round;
			break;
			
		case BackgroundType.Round:
			backgroundType = BackgroundType.Parallax;
			break;
		}
		
		Init();
	}
	
	void Init()
	{
		switch(backgroundType)
		{
		case BackgroundType.Parallax:
			if(SceneManager.debugMode)
				print ("QualityLevel: "+QualitySettings.GetQualityLevel());
			gameObject.SetActive(true);
			
			// At quality level 0 or 1 only the first layer is enabled and scrolled.
			if(QualitySettings.GetQualityLevel() <= 1)
			{
				mats = new Material[1];
				scrollBGs[0].SetActive(true);
				// sharedMaterial means the offset changes the material asset itself, which every
				// renderer using it shares.
				mats[0] = scrollBGs[0].GetComponent<Renderer>().sharedMaterial;
			}else{
				mats = new Material[scrollBGs.Length];
				for(int i = 0; i < scrollBGs.Length ; i ++)
				{
					scrollBGs[i].SetActive(true);
					mats[i] = scrollBGs[i].GetComponent<Renderer>().sharedMaterial;
				}
			}
			break;
			
		case BackgroundType.ColorMix:
			for(int i = 0; i < scrollBGs.Length ; i ++)
			{
				scrollBGs[i].SetActive(false);
			}
			break;
			
		case BackgroundType.Round:
			for(int i = 0; i < scrollBGs.Length ; i ++)
			{
				scrollBGs[i].SetActive(false);
			}
			break;
		}
	}
}
