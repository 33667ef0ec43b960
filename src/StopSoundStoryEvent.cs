/*
 * Stops a SoundSource, which releases its pooled players, and ends; fast-forward stops it too.
 */
using UnityEngine;

public class StopSoundStoryEvent : StoryEvent
{
	public SoundSource source;

	public override string description
	{
		get
		{
			return source.name;
		}
	}

	public override void OnEventEnter()
	{
		source.Stop();
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		OnEventEnter();
	}
}
