using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled player that returns to AudioPool when released.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour
{
	public string categoryName{get;set;}
	public AudioSource source { get;private set; }
	
	/// <summary>
	/// Volume before the global sound setting is applied. Update multiplies it by
	/// NGUITools.soundVolume every frame.
	/// </summary>
	float unmodifiedVolume;
	float unmodifiedPitch = 1;

	void Awake()
	{
		source = GetComponent<AudioSource>();
	}
	
	void Update()
	{
		Vector3 position = transform.position;
		// Keeps the player on the z = 0 plane every frame.
		position.z = 0;
		transform.position = position;
		source.volume = NGUITools.soundVolume * unmodifiedVolume;
		// Pitch follows Time.timeScale every frame, scaling the pitch given when playback
		// started.
		source.pitch = unmodifiedPitch * Time.timeScale;

	}

	public void Play()
	{
		// Cancels a pending release from an earlier play so it cannot return the player mid-clip.
		StopAllCoroutines();

		// Update leaves the source's volume scaled by the sound setting; only a volume set on the
		// source since then is taken as the new unscaled volume.
		if (source.volume != NGUITools.soundVolume * unmodifiedVolume)
		{
			unmodifiedVolume = source.volume;
		}
		source.Play();
		// Release delay is clip length divided by pitch; for example, a 3 s clip at pitch 1.5 waits
		// 2 s.
		StartCoroutine(_WaitThenRelease(source.clip.length / source.pitch));
	}

	/// <summary>
	/// No release timer is started; the caller must call Release.
	/// </summary>
	public void PlayWithoutRelease(AudioClip clip, float volume, float pitch = 1)
	{
		StopAllCoroutines();
		source.Stop();
		this.source.clip = clip;
		unmodifiedVolume = volume;
		source.volume = volume;
		source.pitch = unmodifiedPitch = pitch;
		source.Play();
	}

	public void Play(AudioClip clip, float volume, float pitch = 1)
	{
		StopAllCoroutines();

		this.source.clip = clip;
		unmodifiedVolume = volume;
		source.volume = volume;
		source.pitch = unmodifiedPitch = pitch;
		source.Play();
		StartCoroutine(_WaitThenRelease(clip.length / pitch));
	}

	public void Stop()
	{
		source.Stop();
	}

	public void Release()
	{
		source.Stop();
		AudioPool.ReleaseAudio(this);
	}

	/// <summary>
	/// Returns the player to the pool after the delay without stopping the source.
	/// </summary>
	IEnumerator _WaitThenRelease(float duration)
	{
		yield return new WaitForSeconds(duration);
		AudioPool.ReleaseAudio(this);
	}
}
