/*
 * Waits for the inventory GUI to open or to close, depending on interactionType. OnStart
 * subscribes to the matching InventoryGUI event, whose handler only sets a flag. The step ends on
 * the next update that sees the flag.
 */
using UnityEngine;

public class InventoryInteractionConditionStoryEvent : StoryEvent
{
    public enum InteractionType { Open, Close }

    public InteractionType interactionType;

    /// <summary>
    /// Never reset once set, so an open or close that happens after OnStart but before this step is
    /// entered ends it on its first update.
    /// </summary>
    bool triggered = false;

    public InventoryInteractionConditionStoryEvent()
    {

    }

    public override string description
    {
        get
        {
            return interactionType.ToString();
        }
    }

    public override bool hasExitCondition
    {
        get
        {
            return true;
        }
    }

    public override void OnEventUpdate()
    {
        if(triggered)
        {
            manager.EndCurrentEvent(this);
        }
    }

    public override void OnStart(StoryEventManager manager)
    {
        if (interactionType == InteractionType.Open)
            InventoryGUI.instance.onInventoryOpen += OnInventoryOpenedOrClosed;
        else
            InventoryGUI.instance.onInventoryClose += OnInventoryOpenedOrClosed;
        
        base.OnStart(manager);
    }

    public override void OnEventEnter()
    {
        
    }

    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }

    void OnInventoryOpenedOrClosed()
    {
        triggered = true;
    }
}
