using UnityEngine;



public class AnimTriggerSound : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}


	/// <summary>
	/// soundSource is a scene object name looked up with GameObject.Find.
	/// </summary>
	public void triggerSound(string soundSource){
		SoundSource Sound = GameObject.Find(soundSource).GetComponent<SoundSource>();
		Sound.PlaySound();
	}

}
