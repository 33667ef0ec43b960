using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the current music mood across scene loads. Each mood change fades the old MusicPlayer out
/// and starts a new one, cloned from musicPlayerPrefab, on the new mood.
/// </summary>
public class MusicController : MonoBehaviour
{
    public static MusicController playingInstance { get; private set; }

    public MusicPlayer musicPlayerPrefab;
    public List<MusicMood> moods = new List<MusicMood>();
    public string startMood;

    /// <summary>
    /// True while the music should dip, e.g. while a line of dialogue runs.
    /// </summary>
    public bool MusicDucked { get; set; }

    MusicPlayer currentPlayer;
    string currentMoodName;

    /// <summary>
    /// The first controller persists; one placed in a later scene removes itself.
    /// </summary>
    void Awake()
    {
        if (playingInstance != null)
        {
            Destroy(gameObject);
            return;
        }
        playingInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        if (playingInstance == this && !string.IsNullOrEmpty(startMood))
        {
            ChangeMood(startMood);
        }
    }

    /// <summary>
    /// Asking for the mood already playing changes nothing.
    /// </summary>
    public void ChangeMood(string moodName)
    {
        if (moodName == currentMoodName && currentPlayer != null)
        {
            return;
        }

        MusicMood mood = moods.Find(m => m.name == moodName);
        if (mood == null)
        {
            Debug.LogError("No music mood called " + moodName);
            return;
        }

        if (currentPlayer != null)
        {
            currentPlayer.TurnOff();
        }

        currentMoodName = moodName;
        currentPlayer = Instantiate(musicPlayerPrefab);
        currentPlayer.Init(mood);
        currentPlayer.TurnOn();
    }
}
