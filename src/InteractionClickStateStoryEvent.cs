/*
 * Sets one interaction clickable or unclickable, refreshes it with CheckClickable, and ends;
 * fast-forward does the same.
 */
using UnityEngine;

public class InteractionClickStateStoryEvent : StoryEvent
{
    public Interaction interaction;
    public bool clickable = true;

    public override string description
    {
        get
        {
            string clickable;
            clickable = this.clickable ? "clickable" : "unclickable";
            return interaction.name + " - " + clickable;
        }
    }

    public override void OnEventEnter()
    {
        if (interaction != null)
        {
            interaction.SetClickable(clickable);
            interaction.CheckClickable();
        }
        else
        {
            Debug.Log("Missing interaction: " + manager.name);
        }

        manager.EndCurrentEvent(this);
    }

    public override void OnFastForward()
    {
        OnEventEnter();
    }
}
