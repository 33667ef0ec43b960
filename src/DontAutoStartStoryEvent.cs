/*
 * Keeps a chain from running on its own. On entry it ends only when autoStartAfterFirstTime is set
 * and it has already completed once; otherwise it ends only through fast-forward.
 */
using UnityEngine;

public class DontAutoStartStoryEvent : StoryEvent
{
    public bool autoStartAfterFirstTime;
    bool completedOnce;

    public DontAutoStartStoryEvent()
    {

    }

    public override string description
    {
        get
        {
            return "another story event must start this story";
        }
    }

    public override void OnEventEnter()
    {
        if(autoStartAfterFirstTime && completedOnce)
        {
            EndEvent();
        }
    }

    public override void OnFastForward()
    {
        EndEvent();
    }

    void EndEvent()
    {
        completedOnce = true;
        manager.EndCurrentEvent(this);
    }

    public override string GetSerialisedString()
    {
        string s = SerialisationUtility.Serialise(completedOnce);
        // The separator goes after the one saved value.
        s += serialisationSeparator;
        return s;
    }

    public override void DeserialiseTokens(string[] tokens)
    {
        completedOnce = SerialisationUtility.DeserialiseBool(tokens[0]);
    }
}
