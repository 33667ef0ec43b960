/*
 * Switches a character between its Spine-drawn head and the separate Unity head and ends the step
 * at once. frontBackHead hides or shows the Spine head, and usingUnityHead records which head is
 * in use.
 */
using UnityEngine;

public class SpineHeadSwapStoryEvent : StoryEvent
{

	public SpineEventHeadSwap headSwap;

	public enum HeadState {SpineHead, UnityHead};
	public HeadState headState = HeadState.SpineHead;

	public override string description
	{
		get{return headSwap.transform.name + " " + headState.ToString();}
	}

	public override void OnEventEnter()
	{
		if(this.headState == HeadState.UnityHead){
			// The text passed along is built from the manager's name, its current index and the
			// head swap's name.
			headSwap.frontBackHead.hideSpineHead(manager.name + " " + manager.currentIndex + " for " + headSwap.name + " ");
			headSwap.usingUnityHead = true;
		}
		if(this.headState == HeadState.SpineHead){
			headSwap.frontBackHead.showSpineHead(manager.name + " " + manager.currentIndex + " for " + headSwap.name + " ");
			headSwap.usingUnityHead = false;
		}

		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		this.OnEventEnter();
	}
}
