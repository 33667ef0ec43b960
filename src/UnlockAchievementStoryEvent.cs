/*
 * Unlocks achievementId through AchievementManager and ends; fast-forward unlocks it too, so
 * skipped steps still grant it.
 */
using UnityEngine;

public class UnlockAchievementStoryEvent : StoryEvent
{
	public string achievementId;

	public override void OnEventEnter()
	{
		EndEvent();
	}

	public override string description
	{
		get
		{
			return achievementId;
		}
	}

	public override void OnFastForward()
	{
		EndEvent();
	}

	void EndEvent()
	{
		AchievementManager.UnlockAchievement(achievementId);
		manager.EndCurrentEvent(this);
	}
}
