/*
 * Removes a story token through TokenManager and ends; fast-forward removes it too.
 */
using UnityEngine;


public class TakeTokenStoryEvent : StoryEvent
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
		TokenManager.instance.TakeToken(token);


		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		OnEventEnter();
	}
}
