using UnityEngine;

/// <summary>
/// One spoken line: DialogueManager shows text for duration seconds of scaled time.
/// </summary>
public class Dialogue : ScriptableObject
{
    public string text;
    public float duration = 2f;
    /// <summary>
    /// Face shown while the line runs (a FrontBackHead.FrontHeads name, e.g. "Happy"); empty keeps
    /// the speaker's current mood.
    /// </summary>
    public string mood = string.Empty;
}
