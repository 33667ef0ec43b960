/*
 * Shows every UI in EnableUIs and hides every one in DisableUIs through setVisibility with true as
 * its second argument, then ends the step; fast-forward repeats it.
 */
using UnityEngine;

public class SetUIVisibilityStoryEvent : StoryEvent
{

	public SetUIVisibility[] EnableUIs;
	public SetUIVisibility[] DisableUIs;


	public override string description{
		get{return EnableUIs.Length + " enable, " + DisableUIs.Length + " disable";}
	}

	public override void OnEventEnter()
	{
		foreach (SetUIVisibility ui in EnableUIs)
		{
			ui.setVisibility(true, true);
		}
		
		foreach (SetUIVisibility ui in DisableUIs)
		{
			ui.setVisibility(false, true);
		}
		
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		this.OnEventEnter();
	}
}
