/*
 * Plays the attached audio source and, every frame, draws its 1024-band spectrum as four debug
 * line plots. The plots combine linear and log scales on each axis and are set apart by height
 * offsets and z depth.
 */
using UnityEngine;

public class AudioAnalyzer : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		audio.Play();
	}
	
	// Update is called once per frame
	void Update () 
	{
		float[] spectrum = audio.GetSpectrumData( 1024, 0, FFTWindow.BlackmanHarris );
		// Starting at 1 keeps i - 1 a valid index, and stopping below 1023 keeps i + 1, used by
		// the red plot, inside the 1024 entries.
		for( int i = 1; i < 1023; i++ ) {
			Debug.DrawLine( new Vector3( i - 1, spectrum[i] +10, 0  ), new Vector3( i, spectrum[i + 1] + 10, 0 ), Color.red );
			Debug.DrawLine( new Vector3( i - 1, Mathf.Log( spectrum[i - 1] ) + 10, 2 ), new Vector3( i, Mathf.Log( spectrum[i] ) + 10, 2 ), Color.cyan );
			Debug.DrawLine( new Vector3( Mathf.Log( i - 1 ), spectrum[i - 1] - 10, 1 ), new Vector3( Mathf.Log( i ), spectrum[i] - 10, 1 ), Color.green );
			Debug.DrawLine( new Vector3( Mathf.Log( i - 1 ), Mathf.Log( spectrum[i - 1] ), 3 ), new Vector3( Mathf.Log( i ), Mathf.Log( spectrum[i] ), 3 ), Color.yellow );
		}
	}
}
