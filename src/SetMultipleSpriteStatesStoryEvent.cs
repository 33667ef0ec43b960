/*
 * Sets every sprite handler in sprites to the same enable flag and ends the step, logging a null
 * entry and carrying on with the rest.
 */
using UnityEngine;

public class SetMultipleSpriteStatesStoryEvent : StoryEvent
{
	public SpriteStateHandler[] sprites;
	public bool enable = true;

	public override string description{
		// Shows the count, not the names: three sprites with enable off reads disable 3.
		get{ return (enable ? "enable " : "disable ") + sprites.Length; }
	}

	public override void OnEventEnter()
	{
		foreach (SpriteStateHandler spriteState in sprites) {
				if (spriteState != null) {
						spriteState.SetState (enable);
				} else {
						Debug.Log("missing sprite in ManySprites in " + manager.name);
				}
		}

		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		this.OnEventEnter();
	}
}
