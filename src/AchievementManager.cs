using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Hands achievement unlocks to the platform's achievement service, once per achievement (as the
/// platform's list of completed ones shows), and unlocks statistic achievements when a counter
/// reaches its threshold.
/// </summary>
public static class AchievementManager
{
    class StatAchievement
    {
        public string counterName;
        public int threshold;
        public string achievementId;

        public StatAchievement(string counterName, int threshold, string achievementId)
        {
            this.counterName = counterName;
            this.threshold = threshold;
            this.achievementId = achievementId;
        }
    }

    static readonly List<StatAchievement> statAchievements = new List<StatAchievement>
    {
        new StatAchievement("Pigeon Flocks Kicked", 5, "PigeonFlocksKicked"),
    };

    public static void UnlockAchievement(string id)
    {
        // The platform remembers what is already unlocked, so each achievement is reported once.
        Social.LoadAchievements((achievements) =>
        {
            foreach (IAchievement achievement in achievements)
            {
                if (achievement.id == id && achievement.completed)
                {
                    return;
                }
            }

            Debug.Log("Unlocking achievement " + id);
            Social.ReportProgress(id, 100.0, (success) =>
            {
                // A failed report is not remembered by the platform, so the next unlock tries again.
                if (!success)
                {
                    Debug.LogError("Achievement " + id + " was not reported");
                }
            });
        });
    }

    public static void CheckAndUnlockStatAchievement(CounterManager counters, string counterName)
    {
        int amount = counters.GetCounterAmount(counterName);
        foreach (StatAchievement stat in statAchievements)
        {
            if (stat.counterName == counterName && amount >= stat.threshold)
            {
                UnlockAchievement(stat.achievementId);
            }
        }
    }
}
