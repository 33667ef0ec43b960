using UnityEngine;

public class CreditRoll : MonoBehaviour {

    public float scrollSpeed;
    public string sceneName;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 p = transform.position;

        // scrollSpeed is in units per frame, not per second.
        p.y += scrollSpeed;
        transform.position = p;
	}
}
