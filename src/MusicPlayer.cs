/*
 * Plays the clips of a MusicMood one after another in a shuffled order, alternating between two
 * AudioSources that it creates itself. Init must set the mood first, since Update, TurnOn and Play
 * all read it. Update smooths the volume towards a ducked or normal level every frame. The fade
 * coroutines set a 0–1 fade factor that is multiplied into that volume. TurnOff and TurnOffFast
 * stop playback coroutines, fade out, and then destroy the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicPlayer : MonoBehaviour
{
	#region Fields

	/// <summary>
	/// flip indexes the source that gets the next clip. After each play it is toggled, so 1 - flip
	/// is the source that is currently playing and is the one whose volume is adjusted.
	/// </summary>
	private AudioSource[] audioSources = new AudioSource[2];
	private float nextEventTime = 0;
	//int to flip between two clips
	private int flip = 0;
	private int iterator = 0;
	private int nextIndexToPlay = 0;
	//Used for Music Fading
	public AnimationCurve fadeCurve;
	public AnimationCurve fadeCurveFast;
	/// <summary>
	/// This is the fade factor set by SetVolume, from 0 to 1 along the fade curves.
	/// </summary>
	private float unmodifiedVolume = 0f;
	private float volume = 0f;
	private bool firstRun = true;
	private bool stabHasPlayed = false;
	private List<int> randomizedIndices = new List<int>();
	private float duckVelocity = 0;

	// This will be set to false when the user turns the music off in the options
	public static bool musicEnabled = true;
	public float baseVolume = 0.6f;
	public float duckedVolume = 0.4f;
	public float duckTime = 0.5f;
	public MusicMood mood { get; private set; }

	#endregion

	public void Init( MusicMood mood )
	{
		this.mood = mood;
		randomizedIndices.AddRange( System.Linq.Enumerable.Range( 0, mood.clips.Length ) );
		// Fills the play order with the indices 0 to clips.Length - 1 and shuffles it.
		randomizedIndices.FisherYatesShuffle();
		musicEnabled = PlayerPrefs.GetInt( "MusicEnabled", 1 ) == 1 ? true : false;
	}

	void Awake()
	{
		DontDestroyOnLoad( gameObject );
		//Initialise AudioSources
		nextEventTime = 0f;
		volume = baseVolume;

		for ( int i = 0; i < 2; i++ )
		{
			audioSources[i] = gameObject.AddComponent<AudioSource>();
			audioSources[i].volume = 0f;
		}
	}

	void Update()
	{
		float musicOnOffMultiplier = musicEnabled ? 1 : 0;
		float desiredVolume = MusicController.playingInstance.MusicDucked ? duckedVolume : baseVolume;
		volume = Mathf.SmoothDamp( volume, desiredVolume, ref duckVelocity, duckTime );
		// The playing source's volume is the product of the fade factor, the on/off switch, the
		// smoothed duck volume and the mood's volume.
		audioSources[1 - flip].volume = unmodifiedVolume * musicOnOffMultiplier * volume * mood.volume;
	}

	public void TurnOn()
	{
		if ( mood.isStab )
		{
			// Stab moods skip the fade-in and start at full fade level.
			SetVolume( 1 );
		}
		else
		{
			StartCoroutine( TurnOnCoroutine() );
		}
		StartCoroutine( Play() );
	}

	public void TurnOff()
	{
		// Stopping all coroutines also ends Play and any fade-in still running before the fade-out
		// starts.
		StopAllCoroutines();
		StartCoroutine( TurnOffCoroutine( fadeCurve ) );
	}

	public void Kill()
	{
		Destroy( gameObject );
	}

	public void TurnOffFast()
	{
		StopAllCoroutines();
		StartCoroutine( TurnOffCoroutine( fadeCurveFast ) );
	}

	IEnumerator Play()
	{
		stabHasPlayed = false;
		firstRun = true;
		int timesPlayed = 0;

		while ( true )
		{
			double time = AudioSettings.dspTime;

			// Counts down using frame time, not the DSP clock.
			nextEventTime -= Time.deltaTime;

			if ( nextEventTime <= 0 )
			{
				int audioClipIndex = randomizedIndices[nextIndexToPlay];
				AudioClip clipToPlay = mood.clips[audioClipIndex];

				audioSources[flip].clip = clipToPlay;
				audioSources[flip].time = 0f;
				float startPoint = 0f;
				if ( !mood.isStab )
				{
					// On the first clip of a single-clip mood, playback starts at a random point
					// in the first 30 percent of the clip. For example, with 0.2 on a 60 s clip,
					// playback starts at 12 s and the next clip is due after 48 s plus
					// timeBetweenClips.
					if ( timesPlayed == 0 && mood.clips.Length == 1 )
					{
						startPoint = Random.Range( 0f, 0.3f );
					}
					audioSources[flip].time = startPoint * clipToPlay.length;
				}
				audioSources[flip].clip = clipToPlay;
				audioSources[flip].Play();
				nextEventTime = clipToPlay.length * ( 1 - startPoint ) + mood.timeBetweenClips;
				flip = 1 - flip;
				nextIndexToPlay++;
				// When the whole shuffled order has been played, it is reshuffled and playback
				// restarts at index 0.
				if ( nextIndexToPlay == randomizedIndices.Count )
				{
					shuffleRandomIndices();
				}
				timesPlayed++;
				stabHasPlayed = true;
			}
			yield return 0;
		}
	}

	void shuffleRandomIndices()
	{
		// Remembers the clip just played so the new order cannot start with it.
		int last = randomizedIndices.GetLast();
		randomizedIndices.FisherYatesShuffle();
		nextIndexToPlay = 0;
		//Shuffle of 1 item or swap the first and last if last is first
		if ( last == randomizedIndices[0] )
		{
			// Swaps the first and last entries when the new first entry matches the last clip
			// played. With only one clip, the swap changes nothing.
			randomizedIndices[0] = randomizedIndices[randomizedIndices.Count - 1];
			randomizedIndices[randomizedIndices.Count - 1] = last;
		}
	}

	IEnumerator TurnOnCoroutine()
	{
		yield return StartCoroutine( pTween.To( fadeCurve.lastTime(), 0, fadeCurve.lastTime(), ( t ) =>
		{
			SetVolume( fadeCurve.Evaluate( t ) );
		} ) );
		yield break;
	}

	IEnumerator TurnOffCoroutine( AnimationCurve curve )
	{
		yield return StartCoroutine( pTween.To( curve.lastTime(), 0, curve.lastTime(), ( t ) =>
		{
			SetVolume( 1 - curve.Evaluate( t ) );
		} ) );
		// Once the fade has finished, the whole music object is removed.
		Destroy( gameObject );
		yield break;
	}

	void SetVolume( float volume )
	{
		float musicOnOffMultiplier = musicEnabled ? 1 : 0;
		unmodifiedVolume = volume;
		// Multiplies by baseVolume rather than the smoothed volume. Update then overwrites this
		// value every frame.
		audioSources[1 - flip].volume = volume * musicOnOffMultiplier * baseVolume * mood.volume;
	}
}
