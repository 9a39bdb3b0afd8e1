/*
 * Holds Inspector-set achievement identifier strings and exposes the scene's instance through a
 * lazily found static accessor.
 */
using UnityEngine;

public class AchievementCustom : MonoBehaviour
{
    private static AchievementCustom _instance;

    // Achievement
    public string _100POINTS;
    public string _200POINTS;
    public string _500POINTS;
    public string _1000POINTS;
    public string _2000POINTS;
    public string _10POINTS_CON;
    public string _SUICIDE;

    public static AchievementCustom instance
	{
		get
		{
			// Cached after the first successful scene search; stays null if no instance exists.
			if (_instance == null)
				_instance = FindObjectOfType<AchievementCustom>();
			
			return _instance;
		}
	}

	// Use this for initialization
	void Start ()
    {

    }
	
	// Update is called once per frame
	void Update()
    {
	
	}
}
