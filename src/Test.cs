using UnityEngine;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The object stays active only in test builds and is hidden otherwise.
		gameObject.SetActive (SceneManager.instance.isTestVersion);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
