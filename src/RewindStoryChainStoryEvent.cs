/*
 * Asks its own chain to rewind from this event instead of ending it; fast-forward does nothing.
 */
using UnityEngine;

public class RewindStoryChainStoryEvent : StoryEvent
{

    public override void OnEventEnter()
    {
        manager.Rewind(this);
    }

	public override string description {
		get {
			return "^^^^";
		}
	}

	

	public override void OnFastForward()
	{
	}
}
