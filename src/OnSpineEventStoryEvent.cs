/*
 * Listens to a Spine SkeletonAnimation's event stream from entry onward and ends when an event
 * whose data name equals trigger fires.
 */
using UnityEngine;
using Spine;
using Spine.Unity;


public class OnSpineEventStoryEvent : StoryEvent
{
    public SkeletonAnimation skelAnim;
    public string trigger;
    public bool oneTimeUse;

    public OnSpineEventStoryEvent()
    {

    }

    public override bool hasExitCondition
    {
        get
        {
            return true;
        }
    }

    public override string description
    {
        get
        {
            return "Listen to " + skelAnim.name + " for '" + trigger + "'";
        }
    }

    public override void OnEventEnter()
    {
        // Subscribes on every entry. Only a matching event with oneTimeUse set removes the
        // handler, so entering again without that adds another handler.
        skelAnim.state.Event += OnEvent;
    }

    public override void OnEventUpdate()
    {
        
    }

    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }

    public void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if(e.Data.name == trigger)
        {
            if(oneTimeUse)
            {
                skelAnim.state.Event -= OnEvent;
            }

            manager.EndCurrentEvent(this);
        }
    }
}
