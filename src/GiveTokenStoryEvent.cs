/*
 * Adds a story token through TokenManager and ends; fast-forward adds it too, and AddToken logs
 * and ignores an empty token.
 */
using UnityEngine;

public class GiveTokenStoryEvent : StoryEvent
{
    public string token;

    public override string description
    {
        get
        {
            return token;
        }
    }

    public override void OnEventEnter()
    {
        TokenManager.instance.AddToken(token);
		manager.EndCurrentEvent(this);
    }

    public override void OnFastForward()
    {
		OnEventEnter();
    }

}
