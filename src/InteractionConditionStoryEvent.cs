/*
 * Ends when the linked Interaction raises onDoneEvent. The handler is attached in OnStart, before
 * entry, and is not removed in this class, so it calls EndCurrentEvent each time the interaction
 * finishes.
 */
using UnityEngine;

public class InteractionConditionStoryEvent : StoryEvent
{
    public Interaction interaction;

    public InteractionConditionStoryEvent()
    {

    }

    public override string description
    {
        get
        {
            return interaction.name;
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

    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }

    public override void OnStart(StoryEventManager manager)
    {
        interaction.onDoneEvent += InteractionRan;

        base.OnStart(manager);
    }

    void InteractionRan()
    {
        manager.EndCurrentEvent(this);
    }
}
