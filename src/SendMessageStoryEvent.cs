/*
 * Calls methodName with no argument on the scripts of reciever through Unity's SendMessage, then
 * ends; fast-forward skips the call.
 */
using UnityEngine;

public class SendMessageStoryEvent : StoryEvent
{
	public GameObject reciever;
	public string methodName;

	public override string description
	{
		get
		{
			return reciever.name + " - " + methodName;
		}
	}

	public override void OnEventEnter()
	{
		reciever.SendMessage(methodName);
        manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
	}
}
