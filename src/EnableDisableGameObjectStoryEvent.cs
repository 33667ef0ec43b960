/*
 * Sets a referenced GameObject active or inactive on entry. Fast-forwarding applies the same
 * change, so the scene matches a chain that was played through.
 */
using UnityEngine;

public class EnableDisableGameObjectStoryEvent : StoryEvent
{
    public GameObject gameObjectToEnableDisable;
    public bool enabled;

    public EnableDisableGameObjectStoryEvent()
    {

    }

    public override void OnEventEnter()
    {
        gameObjectToEnableDisable.SetActive(enabled);
    }

    public override string description
    {
        get
        {
            return "Setting: " + gameObjectToEnableDisable + " to: " + enabled;
        }
    }

    public override void OnFastForward()
    {
        OnEventEnter();
    }
}
