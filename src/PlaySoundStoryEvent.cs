/*
 * Plays a SoundSource and ends at once without waiting for the sound; fast-forward also plays it.
 */
using UnityEngine;

public class PlaySoundStoryEvent : StoryEvent
{
    public SoundSource source;

    public override string description
    {
        get
        {
            return source.name;
        }
    }

    public override void OnEventEnter()
    {
        source.PlaySound();
        manager.EndCurrentEvent(this);
    }

    public override void OnFastForward()
    {
        OnEventEnter();
    }
}
