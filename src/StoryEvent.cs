/*
 * Base for the story steps a StoryEventManager runs: OnStart stores the manager, OnEventEnter runs
 * the step, and derived events call manager.EndCurrentEvent(this) when done. Hooks for update,
 * rewind and saved state do nothing by default.
 */
using UnityEngine;

[System.Serializable]
public abstract class StoryEvent : ScriptableObject
{
	public const char serialisationSeparator = '%';

	protected StoryEventManager manager;

	public virtual string description
	{
		get
		{
			return "No Description";
		}
	}

	public virtual bool hasExitCondition
	{
		get
		{
			return false;
		}
	}

	public virtual void OnStart(StoryEventManager manager)
	{
		this.manager = manager;
	}

	public abstract void OnEventEnter();

	public virtual void OnEventUpdate()
	{
	}

	public abstract void OnFastForward();

	public virtual void OnRewind()
	{
	}

	public virtual void DeserialiseTokens(string[] tokens)
	{
	}

	public virtual string GetSerialisedString()
	{
		return " ";
	}
}
