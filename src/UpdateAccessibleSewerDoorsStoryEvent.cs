/*
 * Hands the door manager the sewer door interactions that become accessible, then ends;
 * fast-forward does nothing.
 */
using UnityEngine;

public class UpdateAccessibleSewerDoorsStoryEvent : StoryEvent
{
	public SewerMazeDoorManager doorManager;
	public SewerMazeDoorInteraction[] accessibleInteractions;

	public override string description
	{
		get
		{
			return "enable : " + accessibleInteractions.Length;
		}
	}

	public override void OnEventEnter()
	{
		doorManager.UpdateAccessibleInteractions(accessibleInteractions);
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
	}
}
