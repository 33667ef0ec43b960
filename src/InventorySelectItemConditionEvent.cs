/*
 * Ends when the inventory GUI reports an item selection, through a handler hooked up in OnStart
 * after the base setup. The fast-forward override does not end this step.
 */
using UnityEngine;

public class InventorySelectItemConditionEvent : StoryEvent
{
    public InventorySelectItemConditionEvent()
    {

    }

    public override bool hasExitCondition
    {
        get
        {
            return true;
        }
    }
    

    public override void OnStart(StoryEventManager manager)
    {
        base.OnStart(manager);

        InventoryGUI.instance.onItemSelected += OnItemSelected;
    }

    public override void OnEventEnter()
    {
        
    }

    public override void OnFastForward()
    {
        
    }

    void OnItemSelected()
    {
        manager.EndCurrentEvent(this);
    }
}
