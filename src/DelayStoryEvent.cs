/*
 * Waits duration seconds of frame time before ending. The elapsed count is saved and restored
 * through the serialisation hooks, so a reloaded delay carries on from its saved count.
 */
using UnityEngine;

public class DelayStoryEvent : StoryEvent
{
    float count;
    public float duration = 1;

    public DelayStoryEvent()
    {

    }

    public override string description
    {
        get
        {
            return duration + " seconds";
        }
    }

    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }

    public override void OnEventEnter()
    {
    }

    public override void OnEventUpdate()
    {
        count += Time.deltaTime;
        if (count > duration)
        {
            manager.EndCurrentEvent(this);
        }
    }

    public override void OnRewind()
    {
        count = 0;
    }

    public override void DeserialiseTokens(string[] tokens)
    {
       // Only the first token is read, which matches the single value GetSerialisedString writes.
       count = SerialisationUtility.DeserialiseFloat(tokens[0]);
    }

    public override string GetSerialisedString()
    {
        return SerialisationUtility.Serialise(count);
    }
}
