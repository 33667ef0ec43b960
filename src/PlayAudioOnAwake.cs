/*
 * Plays clip once through AudioPool at this object's position when the object starts.
 */
using UnityEngine;

public class PlayAudioOnAwake : MonoBehaviour
{
	public AudioClip clip;
	public float volume = 0.8f;

	// Use this for initialization
	void Start()
	{
		AudioPool.PlayAudio(clip, transform.position, volume);

	}
}
