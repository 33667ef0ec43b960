using UnityEngine;

/// <summary>
/// Holds a cutscene name and threshold but has no behaviour of its own.
/// </summary>
public class PreviewMode : MonoBehaviour
{
    public string cutsceneName;
    public float threshold = 30f;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
