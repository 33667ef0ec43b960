/*
 * Stops the current psai music, then triggers theme themeID and ends; fast-forward does the same.
 */
using UnityEngine;

public class PlayMusicTrackStoryEvent : StoryEvent
{
	public int themeID;

	public override string description
	{
		get
		{
			return themeID.ToString();
		}
	}

	public override void OnEventEnter()
	{
		psai.net.PsaiCore.Instance.StopMusic(true);
		psai.net.PsaiCore.Instance.TriggerMusicTheme(themeID, 1);
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		OnEventEnter();
	}
}
