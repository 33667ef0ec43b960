/*
 * Ends on the first update where its ProximityTrigger reports TriggerIsStaying, then clears that
 * trigger's Triggered flag. Fast-forward just ends the step.
 */
using UnityEngine;

public class WhileInsideProximityStoryEvent : StoryEvent
{
    public ProximityTrigger proximityInteraction;

    public WhileInsideProximityStoryEvent()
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

    public override void OnEventUpdate()
    {
        if (proximityInteraction.TriggerIsStaying)
        {
            manager.EndCurrentEvent(this);
            // Clearing Triggered here means that a later check of that flag on the same trigger
            // starts from false.
            proximityInteraction.Triggered = false;
        }
    }

    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }
}
