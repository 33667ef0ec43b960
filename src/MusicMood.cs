using System;
using UnityEngine;

/// <summary>
/// A named set of music clips played in shuffled order by a MusicPlayer. A stab plays at full
/// level at once instead of fading in.
/// </summary>
[Serializable]
public class MusicMood
{
    public string name;
    public AudioClip[] clips;
    public bool isStab;
    public float timeBetweenClips;
    public float volume = 1f;
}
