/*
 * Rewinds another story chain from its current event, then ends this event; fast-forward does the
 * same, so the other chain is rewound either way.
 */
using UnityEngine;

public class RewindOtherStoryChainStoryEvent : StoryEvent
{
	public StoryEventManager storyToRewind;

	public override void OnEventEnter()
	{
		EndEvent();
	}

	public override string description
	{
		get
		{
			return "Rewind " + storyToRewind.name;
		}
	}

	public override void OnFastForward()
	{
		EndEvent();
	}

	void EndEvent()
	{
		storyToRewind.Rewind(storyToRewind.currentEvent);
		manager.EndCurrentEvent(this);
	}
}
