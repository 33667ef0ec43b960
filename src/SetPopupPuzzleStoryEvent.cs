/*
 * Sets the popup puzzle's visible flag, has setPuzzleVisibility apply it, then ends the step at
 * once; fast-forward runs the same path.
 */
using UnityEngine;

public class SetPopupPuzzleStoryEvent : StoryEvent 
{
	public PopupPuzzle puzzle;

	public bool enable = true;


	public override string description{
		get{return (enable ? "enable " : "disable ") + puzzle.name;}
	}

	public override void OnEventEnter()
	{
		Debug.Log ("setting popup");
		puzzle.visible = enable;
		puzzle.setPuzzleVisibility();

		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		this.OnEventEnter();
	}
}
