/*
 * Sets one sprite handler to the enable flag and ends the step at once; fast-forward runs the same
 * code.
 */
using UnityEngine;

public class SetSpriteStateStoryEvent : StoryEvent
{
	public SpriteStateHandler sprite;
	public bool enable = true;


	public override string description{
		get{return (enable ? "enable " : "disable ") + sprite.name;}
	}

	public override void OnEventEnter()
	{

		sprite.SetState(enable);

		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		this.OnEventEnter();
	}
}
