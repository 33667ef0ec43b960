/*
 * Waits for another StoryEventManager to raise onStoryEnded. It subscribes on entry, and EndEvent
 * unsubscribes before ending, whether that end comes from the event itself or from fast-forward.
 */
using UnityEngine;

public class StoryChainEndedConditionStoryEvent : StoryEvent
{
    public StoryEventManager storyChain;

    public StoryChainEndedConditionStoryEvent()
    {

    }

    public override string description
    {
        get
        {
            return storyChain.name;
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
        storyChain.onStoryEnded += OnStoryEnded;
    }

    public override void OnFastForward()
    {
        EndEvent();
    }

    public void EndEvent()
    {
        storyChain.onStoryEnded -= OnStoryEnded;
        manager.EndCurrentEvent(this);
    }

    void OnStoryEnded()
    {
        EndEvent();
    }
}
