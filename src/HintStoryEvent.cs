/*
 * Activates or deactivates the assigned hint and ends at once, calling Activate or Deactivate only
 * when the hint's Activated flag differs from the wanted state; fast-forward runs the same path.
 */
using UnityEngine;

public class HintStoryEvent : StoryEvent
{
	public Hint hint;
	public bool setActive = true;
	
	public override string description
	{
		get
		{
			if(hint != null)
			{
				string action = setActive ? "Activate" : "Deactivate";
				return action + " " + hint.name;
			}
			else
			{
				return "not assigned";
			}
		}
	}
	
	public override void OnEventEnter()
	{
		if(setActive)
		{
			if(!hint.Activated)
			{
				hint.Activate();
			}
		}
		else
		{
			if(hint.Activated)
			{
				hint.Deactivate();
			}
		}

		manager.EndCurrentEvent(this);		
	}
	
	public override void OnFastForward()
	{
		OnEventEnter();
	}
}
