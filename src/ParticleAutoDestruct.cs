using UnityEngine;

public class ParticleAutoDestruct : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Removes the object two seconds after it first starts.
		Invoke("Destruct", 2);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void Destruct()
	{
		Destroy(gameObject);
	}
}
