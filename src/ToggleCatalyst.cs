/*
 * A story event that toggles the PotionManager catalyst and ends at once; fast-forwarding performs
 * the same toggle.
 */
using UnityEngine;

public class ToggleCatalyst : StoryEvent
{
	public PotionManager mainPotionManager;
	
	override public string description {
		get {
			return "Toggled Catalyst";
		}
	}
	
	override public void OnEventEnter ()
	{
		mainPotionManager.ToggleCatalystPart();
		manager.EndCurrentEvent(this);
	}
	
	override public void OnFastForward ()
	{
		OnEventEnter();
	}
}
