/*
 * An asset holding per-character timelines of events. It can pass an interruption to every event
 * along with its timeline's character name. It can also report the latest end time over all events
 * and shift later events to open a gap.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Conversation : ScriptableObject
{
    public List<ConversationTimeline> timelines;

    void OnEnable()
    {
        // A newly created asset gets an empty list so the loops below can run.
        if (timelines == null)
        {
            timelines = new List<ConversationTimeline>();
        }
    }

    public void OnConversationInterupted()
    {
        foreach (ConversationTimeline timeline in timelines)
        {
            foreach (ConversationTimelineEvent timelineEvent in timeline.events)
            {
                timelineEvent.OnConversationInterupted(timeline.characterName);
            }
        }
    }

    /// <summary>
    /// Returns 0 when there are no events, otherwise the largest endTime: ends of 2, 5.5 and 3 give
    /// 5.5.
    /// </summary>
    public float LastTime
    {
        get
        {
            float time = 0;
            foreach (ConversationTimeline timeline in timelines)
            {
                foreach (ConversationTimelineEvent timelineEvent in timeline.events)
                {
                    if (timelineEvent.endTime > time)
                    {
                        time = timelineEvent.endTime;
                    }
                }
            }
            return time;
        }
    }

    /// <summary>
    /// Only starts strictly after startTime move. With startTime 4 and duration 1.5, an event at 6
    /// moves to 7.5 and one at 4 stays.
    /// </summary>
    public void AdjustTime(float startTime, float duration)
    {
        foreach (ConversationTimeline timeline in timelines)
        {
            foreach (ConversationTimelineEvent timelineEvent in timeline.events)
            {
                if (timelineEvent.startTime > startTime)
                {
                    timelineEvent.startTime += duration;
                }
            }
        }
    }
}
