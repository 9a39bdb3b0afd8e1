using UnityEngine;

public class GameLogic : MonoBehaviour 
{
	public static GameLogic instance;
	
	// Use this for initialization
	void Start () 
	{
		// Set in Start, so other scripts' Awake methods still see null.
		instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void collision()
	{
		print ("game over");
	}
}
