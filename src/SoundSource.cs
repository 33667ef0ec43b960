/*
 * Plays random clips at random pitch and volume through pooled AudioPlayer objects. It tracks the
 * players it holds so Stop can release them. PlaySound takes a player from AudioPool, resumes at
 * any saved playbackTime, starts a coroutine that releases the player when the clip ends, and with
 * loop set schedules itself again. GetSerialisedString saves isPlaying and playbackTime, and
 * DeserialiseTokens reads them back in the same order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class SoundSource : SerialisationBehaviour
{
	public AudioClip[] clipsToPlay;

    [Range(0.5f,1.5f)]
	public float minPitch = 1;
    [Range(0.5f,1.5f)]
	public float maxPitch = 1;

    [Range(0,1)]
	public float minVolume = 1;
    [Range(0,1)]
	public float maxVolume = 1;

	public float spread = 30;

	public bool isPlaying { get; private set; }
	public float playbackTime { get; private set; }

	public bool playOnAwake;
	public bool loop;

	AudioPlayer lastActivePlayer;

	List<AudioPlayer> players = new List<AudioPlayer>();
	public bool dontSerialise;

	void Start()
	{
		// Defaults are set before base.Start, so state restored during that call is kept;
		// dontSerialise skips it, leaving only playOnAwake to start the sound.
		isPlaying = false;
		playbackTime = 0;
        if (!dontSerialise)
        {
            base.Start();
        }
		if(isPlaying)
		{
			PlaySound();
		}
		else if(playOnAwake)
		{
			PlaySound();
		}
	}

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, spread);
    }

	public void PlaySound()
	{
        
		AudioClip clip = GetClipToPlay();
		// Pitch and volume are drawn from inclusive float ranges; with min equal to max, as by
		// default, both stay at 1.
		float pitch = Random.Range(minPitch, maxPitch);
		float volume = Random.Range(minVolume, maxVolume);

		AudioPlayer player;
		
				if (AudioPool.GetAudioPlayer(out player))
				{
					player.transform.position = transform.position;
                    isPlaying = true;
                    player.source.spread = spread;
					player.PlayWithoutRelease(clip, volume, pitch);
					// A saved position is applied once and then cleared, so later plays start from
					// the beginning.
					player.source.time = playbackTime;
					playbackTime = 0;
                    lastActivePlayer = player;
                    StartCoroutine(WaitThenReleasePlayer(player));

                    if(loop)
                    {
                        // For example, a 3 s clip at pitch 0.75 plays again after 4 s.
                        Invoke("PlaySound", clip.length / pitch);
                    }
				}
				else
				{
					Debug.LogError("TRYING TO PLAY MORE AUDIO THAN THE AUDIO POOL CAN HANLDE");
				}
	}

	IEnumerator WaitThenReleasePlayer(AudioPlayer player)
	{
		players.Add(player);
		// Waits the rest of the clip divided by source pitch as read when the coroutine starts.
		yield return new WaitForSeconds((player.source.clip.length - player.source.time) / player.source.pitch);
		players.Remove(player);
		player.Release();
	}

	public void Stop()
	{
		if(!isPlaying)
		{
			return;
		}

		isPlaying = false;
		// Stopping the coroutines cancels pending releases, so each held player is released here
		// and the list is emptied.
		StopAllCoroutines();

		foreach (var player in players)
		{
			player.Release();
		}
		players.Clear();

		CancelInvoke("PlaySound");
	}

	AudioClip GetClipToPlay()
	{
		// The integer Random.Range excludes its upper bound, giving an index from 0 to Length - 1;
		// clipsToPlay must not be empty.
		return clipsToPlay[Random.Range(0, clipsToPlay.Length)];
	}

	protected override void DeserialiseTokens(string[] tokens)
	{
		isPlaying = SerialisationUtility.DeserialiseBool(tokens[0]);
		playbackTime = SerialisationUtility.DeserialiseFloat(tokens[1]);
	}

	public override void GetSerialisedString(StringBuilder sb)
	{
		if(lastActivePlayer != null && players.Contains(lastActivePlayer))
        {
            // Captures the current position so a loaded game can resume mid-clip; a released
            // player may be playing another sound by now.
            playbackTime = lastActivePlayer.source.time;
        }

        // With no players held the sound has finished, so it is saved as not playing and will not
        // restart on load.
        if (players.Count == 0)
        {
            isPlaying = false;
        }

		sb.Append(SerialisationUtility.Serialise(isPlaying));
		sb.Append(serialisationSeparator);
		sb.Append(SerialisationUtility.Serialise(playbackTime));
	}

	public override bool IsSingleInstance
	{
		get { return false; }
	}
}
