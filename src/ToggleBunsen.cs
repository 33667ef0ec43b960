/*
 * A story event that toggles one burner on the assigned PotionManager and ends at once;
 * fast-forwarding runs the same toggle.
 */
using UnityEngine;

public class ToggleBunsen : StoryEvent
{
	public PotionManager mainPotionManager;
	public EPotionColour potionColour;
	
	override public string description {
		get {
			return potionColour.ToString() + " Toggled";
		}
	}
	
	override public void OnEventEnter ()
	{
		mainPotionManager.ToggleBunsenPart(potionColour);
		manager.EndCurrentEvent(this);
	}
	
	override public void OnFastForward ()
	{
		OnEventEnter();
	}
}
