/*
 * Stops the assigned sprite animator and ends the step at once, on entry or fast-forward.
 */
using UnityEngine;

public class StopAnimationStoryEvent : StoryEvent
{
	public SpriteAnimator animator;

	public override string description{
		get{return animator.name;}
	}

	public override void OnEventEnter()
	{
		animator.Stop();
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		this.OnEventEnter();
	}
}
