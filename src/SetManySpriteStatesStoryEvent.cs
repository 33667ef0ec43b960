/*
 * Turns each sprite handler in EnableSprites on and each in DisableSprites off, then ends the
 * step; disabling runs second, so a sprite in both lists ends disabled. Fast-forward repeats the
 * same work.
 */
using UnityEngine;

public class SetManySpriteStatesStoryEvent : StoryEvent
{
	public SpriteStateHandler[] EnableSprites;
	public SpriteStateHandler[] DisableSprites;


	public override string description{
		get{return "Enable " + this.EnableSprites.Length+", Disable "+this.DisableSprites.Length;}
	}

	public override void OnEventEnter()
	{
		foreach (SpriteStateHandler sprite in EnableSprites)
		{
			sprite.SetState(true);
		}

		foreach (SpriteStateHandler sprite in DisableSprites)
		{
			sprite.SetState(false);
		}

		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		this.OnEventEnter();
	}
}
