/*
 * Turns proximity triggers on or off from two lists, then ends; fast-forward applies the same
 * states.
 */
using UnityEngine;
public class SetProximityStateStoryEvent : StoryEvent
{
    public ProximityTrigger[] EnableProximities;
    public ProximityTrigger[] DisableProximities;

    public override string description
    {
        get
        {
            return EnableProximities.Length + " active, " + DisableProximities.Length + " inactive";
        }
    }

    public override void OnEventEnter()
    {
        foreach (var proximity in EnableProximities)
        {
            proximity.SetActiveState(true);

        }
        // The disable pass runs last, so a trigger in both arrays ends inactive; every entry must
        // be assigned, as none is null-checked.
        foreach (var proximity in DisableProximities)
        {
            proximity.SetActiveState(false);

        }
        manager.EndCurrentEvent(this);
    }

    public override void OnFastForward()
    {
        OnEventEnter();
    }
}
