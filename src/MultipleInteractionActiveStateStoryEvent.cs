/*
 * Activates one list of interactions and deactivates another, refreshing each with CheckClickable,
 * then ends; fast-forward does the same.
 */
using UnityEngine;

public class MultipleInteractionActiveStateStoryEvent : StoryEvent
{
	public string EventLabel;
	public Interaction[] ActivateInteractions;
	public Interaction[] DeactivateInteractions;
	
	public override string description
	{
		get
		{
			return DeactivateInteractions.Length + " D, " + ActivateInteractions.Length + " A ( " +EventLabel+ " )";
		}
	}

	public override void OnEventEnter()
	{
		foreach (var interaction in ActivateInteractions)
		{
			if (interaction != null)
			{
				interaction.SetActive(true);
				interaction.CheckClickable();
			}
			else
			{
				Debug.Log("Activate interaction is missing in " + manager.name);
			}
		}
		// Deactivation runs second, so an interaction listed in both arrays ends inactive.
		foreach (var interaction in DeactivateInteractions)
		{
			if (interaction != null)
			{
				interaction.SetActive(false);
				interaction.CheckClickable();
			}
			else
			{
				Debug.Log("Deactivate interaction is missing in " + manager.name);
			}
		}

        manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		OnEventEnter();
	}
}
