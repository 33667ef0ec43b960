/*
 * Ends on the first update where its ProximityTrigger reports Triggered.
 */
using UnityEngine;

public class ProximityConditionStoryEvent : StoryEvent
{
    public ProximityTrigger proximityInteraction;

    public ProximityConditionStoryEvent()
    {

    }

    public override string description
    {
        get
        {
            return proximityInteraction.name;
        }
    }

    public override bool hasExitCondition
    {
        get
        {
            return true;
        }
    }

    public override void OnEventEnter()
    {
        
    }

    public override void OnRewind()
    {
        
    }

    public override void OnEventUpdate()
    {
        if (proximityInteraction.Triggered)
        {
            manager.EndCurrentEvent(this);
        }
        // The flag is cleared on every update, so each trigger is used up by at most one check.
        proximityInteraction.Triggered = false;
    }

    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }
}
