using UnityEngine;

public class ParticleAdjust : MonoBehaviour 
{
	public ParticleSystem[] particle;
	
	// Use this for initialization
	void Start () 
	{
		// Removes the whole object one second after it first starts.
		Destroy(gameObject, 1);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
