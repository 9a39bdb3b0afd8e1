/*
 * Lets a test screen change two static settings shared with other classes: the starting
 * difficulty, kept between 0 and RoadManager.maxDifficultyInTestMode and shown one-based, and the
 * debug flag, shown as ON or OFF.
 */
using UnityEngine;

public class CheatDiff : MonoBehaviour {
	public UILabel startDiff;
	public UILabel debugMode;
	void Start ()
	{
		startDiff.text = (RoadManager.startDiff+1).ToString();	
		debugMode.text = (SceneManager.debugMode) ? "ON":"OFF";
	}
	
	void Update () {
	
	}
	
	public void increaseDiff()
	{
		RoadManager.startDiff++;
		// At the cap the increment overshoots by one and the clamp pulls it back, so the value
		// stays at the cap.
		RoadManager.startDiff = Mathf.Clamp(RoadManager.startDiff,0,RoadManager.maxDifficultyInTestMode);
		startDiff.text = (RoadManager.startDiff+1).ToString();
	}
	
	public void decreaseDiff()
	{
		RoadManager.startDiff--;
		RoadManager.startDiff = Mathf.Clamp(RoadManager.startDiff,0,RoadManager.maxDifficultyInTestMode);
		startDiff.text = (RoadManager.startDiff+1).ToString();
	}
	
	public void toggleDebugMode()
	{
		SceneManager.debugMode = !SceneManager.debugMode;
		debugMode.text = (SceneManager.debugMode) ? "ON":"OFF";
	}
}
