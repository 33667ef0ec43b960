/*
 * Switches the playing music to moodName through MusicController.playingInstance and ends at once;
 * fast-forward does the same, so skipped steps still set the mood.
 */
using UnityEngine;

public class ChangeMusicMoodStoryEvent : StoryEvent
{
    public string moodName;

    public override string description
    {
        get
        {
            return moodName;
        }
    }

    public override void OnEventEnter()
    {
        MusicController.playingInstance.ChangeMood(moodName);
        manager.EndCurrentEvent(this);
    }

    public override void OnFastForward()
    {
        OnEventEnter();
    }
}
