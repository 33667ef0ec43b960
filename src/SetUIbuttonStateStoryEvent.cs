/*
 * Enables or disables UI buttons from two lists and ends; fast-forward applies the same states.
 */
using UnityEngine;

public class SetUIbuttonStateStoryEvent : StoryEvent
{
    public UI2DSprite[] EnableUIs;
    public UI2DSprite[] DisableUIs;

    public override string description
    {
        get
        {
            return EnableUIs.Length + " enable, " + DisableUIs.Length + " disable";
        }
    }

    public override void OnEventEnter()
    {
        foreach (var item in EnableUIs)
        {
            // A UIButtonStateHandler on the sprite takes over the change; without one, the sprite
            // and its BoxCollider are toggled directly, so such a button must carry a BoxCollider.
            UIButtonStateHandler stateHandler = item.GetComponent<UIButtonStateHandler>();
            if (stateHandler != null)
            {
                stateHandler.SetState(true);
            }
            else
            {
                item.enabled = true;
                item.transform.GetComponent<BoxCollider>().enabled = true;
            }
        }
        // Disabling runs last, so a button listed in both arrays ends disabled.
        foreach (var item in DisableUIs)
        {
            UIButtonStateHandler stateHandler = item.GetComponent<UIButtonStateHandler>();
            if (stateHandler != null)
            {
                stateHandler.SetState(false);
            }
            else
            {
                item.enabled = false;
                item.transform.GetComponent<BoxCollider>().enabled = false;
            }
        }
        manager.EndCurrentEvent(this);
    }

    public override void OnFastForward()
    {
        OnEventEnter();
    }
}
