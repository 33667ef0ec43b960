/*
 * Drives the master volume of the PsaiCoreManager music system. It does this by smoothing between
 * a normal and a ducked level, and by honouring the shared music on/off flag. The manager's volume
 * read at Awake is kept as the master level that the result is scaled by.
 */
using UnityEngine;

public class PSAIMusicPlayer : MonoBehaviour
{
	#region Fields

	const float baseVolume = 1f;
	const float duckedVolume = 0.6f;
	const float duckTime = 0.5f;

	float duckVelocity = 0;
	float volume = 1f;
	float psaiMasterVolume = 1f;

	#endregion

	void Awake()
	{
		if ( PsaiCoreManager.Instance != null )
		{
			psaiMasterVolume = PsaiCoreManager.Instance.volume;
		}
	}

	void Update()
	{
		if ( PsaiCoreManager.Instance != null )
		{
			float musicOnOffMultiplier = MusicPlayer.musicEnabled ? 1 : 0;
			float desiredVolume = MusicController.playingInstance.MusicDucked ? duckedVolume : baseVolume;
			// The smoothing time grows with the remaining distance. For example, a gap of 0.4
			// gives a smooth time of 0.8 s, and a gap of zero gives a smooth time of zero.
			float smoothTime = Mathf.Abs( desiredVolume - volume ) / duckTime;
			volume = Mathf.SmoothDamp( volume, desiredVolume, ref duckVelocity, smoothTime );
			PsaiCoreManager.Instance.volume = psaiMasterVolume * musicOnOffMultiplier * volume;
		}
	}
}
