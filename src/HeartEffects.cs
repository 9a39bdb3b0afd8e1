using UnityEngine;

public class HeartEffects : MonoBehaviour
{

    public GameObject heartEffects;
    public SpriteRenderer heartRender;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void playEffect()
    {
        heartRender.enabled = false;
        heartEffects.SetActive(true);
        // Invoked by name, so renaming deative breaks it. After 1 s the heart sprite returns and
        // this object is deactivated.
        Invoke("deative", 1);
    }

    void deative()
    {
        heartEffects.SetActive(false);
        heartRender.enabled = true;
        gameObject.SetActive(false);
    }
}
