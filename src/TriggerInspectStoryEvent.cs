/*
 * Opens an inspect popup and ends only when the popup calls OnWatched; fast-forward does nothing.
 */
using UnityEngine;

public class TriggerInspectStoryEvent : StoryEvent
{
	public InspectPopup inspectPopup;

	public override string description
	{
		get
		{
			return inspectPopup.name;
		}
	}

	public override void OnEventEnter()
	{
		inspectPopup.Activate(OnWatched);
	}

	void OnWatched()
	{
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
	}
}
