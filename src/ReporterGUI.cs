/*
 * Forwards each OnGUI call to the Reporter component on the same object, which is looked up once
 * in Awake.
 */
using UnityEngine;

public class ReporterGUI: MonoBehaviour {

	private Reporter reporter; 

	void    Awake() {
		reporter = gameObject.GetComponent<Reporter>();
	}
	/// <summary>
	/// GUI render.
	/// </summary>
	void OnGUI(){
		reporter.OnGUIDraw();
	}
}
