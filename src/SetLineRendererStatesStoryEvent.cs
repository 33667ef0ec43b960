/*
 * Enables every line renderer handler in EnableLines, then disables every one in DisableLines, and
 * ends the step; a handler listed in both ends up disabled. Fast-forward repeats the same work.
 */
using UnityEngine;

public class SetLineRendererStatesStoryEvent : StoryEvent 
{
	public LineRendererStateHandler[] EnableLines;
	public LineRendererStateHandler[] DisableLines;
	
	
	public override string description{
		get{return "Enable " + this.EnableLines.Length+", Disable "+this.DisableLines.Length;}
	}

	public override void OnEventEnter()
	{
		foreach (LineRendererStateHandler line in EnableLines)
		{
			line.SetState(true);
		}
		
		foreach (LineRendererStateHandler line in DisableLines)
		{
			line.SetState(false);
		}
		
		manager.EndCurrentEvent(this);
	}
	
	public override void OnFastForward()
	{
		this.OnEventEnter();
	}
}
