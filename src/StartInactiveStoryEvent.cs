/*
 * Fast-forwards another chain only when it is parked on a DontAutoStartStoryEvent, then ends;
 * fast-forwarding this event just ends it without starting the other chain.
 */
using UnityEngine;

public class StartInactiveStoryEvent : StoryEvent
{
	public StoryEventManager storyToStart;

	public override string description
	{
		get
		{
			return "start " + storyToStart.name + " if it is currently stopped";
		}
	}

	public override void OnEventEnter()
	{
		if(storyToStart.currentEvent is DontAutoStartStoryEvent)
		{
			storyToStart.FastForward();
		}

		EndEvent();
	}

	public override void OnFastForward()
	{
		EndEvent();
	}

	void EndEvent()
	{
        manager.EndCurrentEvent(this);
	}
}
