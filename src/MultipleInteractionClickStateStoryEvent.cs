/*
 * Makes one list of interactions clickable and another unclickable, refreshing each with
 * CheckClickable, then ends; fast-forward applies the same, so skipped steps leave the same
 * clickable state.
 */
using UnityEngine;

public class MultipleInteractionClickStateStoryEvent : StoryEvent
{
    public Interaction[] EnableInteractions;
    public Interaction[] DisableInteractions;

    public override string description
    {
        get
        {
            return EnableInteractions.Length + " clickable, " + DisableInteractions.Length + " unclickable";
        }
    }

    public override void OnEventEnter()
    {
        // Null entries are logged with the chain's name and skipped, so one missing reference does
        // not stop the rest.
        foreach (var interaction in EnableInteractions)
        {
            if (interaction != null)
            {
                interaction.SetClickable(true);
                interaction.CheckClickable();
            }
            else
            {
                Debug.Log("Enable interaction is missing in " + manager.name);
            }
        }
        // The disable pass runs last, so an interaction listed in both arrays ends unclickable.
        foreach (var interaction in DisableInteractions)
        {
            if (interaction != null)
            {
                interaction.SetClickable(false);
                interaction.CheckClickable();
            }
            else
            {
                Debug.Log("Disable interaction is missing in " + manager.name);
            }
        }

        manager.EndCurrentEvent(this);
    }

    public override void OnFastForward()
    {
        OnEventEnter();
    }
}
