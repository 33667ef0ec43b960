/*
 * Ends when the linked OnClickContinueStoryChain raises onClick. The subscription is made in
 * OnStart after base setup and stays attached, while fast-forward ends the step directly.
 */
using UnityEngine;

//used for Story Chains that advance on Click
public class OnModularClickConditionStoryEvent : StoryEvent
{
    public OnClickContinueStoryChain clickListener;

    public OnModularClickConditionStoryEvent()
    {

    }

    public override string description
    {
        get
        {
            return clickListener.name;
        }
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

        clickListener.onClick += OnClicked;
    }

    void OnClicked()
    {
        manager.EndCurrentEvent(this);
    }

    public override void OnEventEnter()
    {
        
    }
    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }
}
