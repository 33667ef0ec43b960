using UnityEngine;

/// <summary>
/// Holds the character's current mood. FrontBackHead shows the front head sprite whose field
/// name equals currentMoodString (Neutral, Happy, Sad, ...).
/// </summary>
public class TalkStateAnimator : MonoBehaviour
{
    public string currentMoodString = "Neutral";
}
