using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A fixed-size pool of AudioPlayers, created on demand. Players belong to the scene they were made
/// in; the ones destroyed by a scene load are dropped and made again as needed.
/// </summary>
public static class AudioPool
{
    public const int poolSize = 16;

    static List<AudioPlayer> allPlayers = new List<AudioPlayer>();
    static List<AudioPlayer> freePlayers = new List<AudioPlayer>();

    /// <summary>
    /// False when every player is busy. The player is the caller's until it is released.
    /// </summary>
    public static bool GetAudioPlayer(out AudioPlayer player)
    {
        allPlayers.RemoveAll(p => p == null);
        freePlayers.RemoveAll(p => p == null);

        if (freePlayers.Count > 0)
        {
            player = freePlayers[freePlayers.Count - 1];
            freePlayers.RemoveAt(freePlayers.Count - 1);
            return true;
        }

        if (allPlayers.Count < poolSize)
        {
            player = new GameObject("AudioPlayer").AddComponent<AudioPlayer>();
            allPlayers.Add(player);
            return true;
        }

        player = null;
        return false;
    }

    public static void ReleaseAudio(AudioPlayer player)
    {
        if (!freePlayers.Contains(player))
        {
            freePlayers.Add(player);
        }
    }

    /// <summary>
    /// A one-shot at a position; the player releases itself when the clip ends. Nothing plays when
    /// the pool is exhausted.
    /// </summary>
    public static void PlayAudio(AudioClip clip, Vector3 position, float volume)
    {
        AudioPlayer player;
        if (GetAudioPlayer(out player))
        {
            player.transform.position = position;
            player.Play(clip, volume);
        }
    }
}
