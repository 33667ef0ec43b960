/*
 * Flattens every timeline's events into two pending lists, then each frame adds scaled delta time
 * and starts every event whose startTime has been reached by having that timeline's character run
 * the event's dialogue. When nothing is pending and time has reached LastTime, Finish clears the
 * state and calls the stored onDone. Starting a conversation while one runs reports the
 * interruption and finishes the old one first, so its onDone runs before the new state is set.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a Conversation: each timeline event's line is said by the named character at its
/// startTime (scaled time); the conversation ends at its LastTime and then calls onDone.
/// Starting another conversation interrupts the running one.
/// </summary>
public class ConversationTimelineManager : MonoBehaviour
{
    public static ConversationTimelineManager instance { get; private set; }

    Conversation conversation;
    System.Action onDone;
    float time;
    /// <summary>
    /// Parallel lists: index i of each holds one event and the timeline that owns it, so they are
    /// always added and removed together.
    /// </summary>
    List<ConversationTimeline> pendingTimelines = new List<ConversationTimeline>();
    List<ConversationTimelineEvent> pendingEvents = new List<ConversationTimelineEvent>();

    void Awake()
    {
        instance = this;
    }

    public void RunConversation(Conversation conversation, System.Action onDone)
    {
        if (this.conversation != null)
        {
            this.conversation.OnConversationInterupted();
            Finish();
        }

        this.conversation = conversation;
        this.onDone = onDone;
        time = 0;
        foreach (ConversationTimeline timeline in conversation.timelines)
        {
            foreach (ConversationTimelineEvent timelineEvent in timeline.events)
            {
                // The timeline is added once per event to keep both lists aligned.
                pendingTimelines.Add(timeline);
                pendingEvents.Add(timelineEvent);
            }
        }
        // Events at startTime 0 start at once instead of a frame later.
        StartDueEvents();
    }

    void Update()
    {
        if (conversation == null)
        {
            return;
        }
        time += Time.deltaTime;
        StartDueEvents();
        // Both conditions are needed: with LastTime 3 and an event at 4, the conversation keeps
        // running until time reaches 4 and that event has started.
        if (pendingEvents.Count == 0 && time >= conversation.LastTime)
        {
            Finish();
        }
    }

    void StartDueEvents()
    {
        for (int i = 0; i < pendingEvents.Count; i++)
        {
            if (pendingEvents[i].startTime <= time)
            {
                ConversationTimeline timeline = pendingTimelines[i];
                ConversationTimelineEvent timelineEvent = pendingEvents[i];
                pendingTimelines.RemoveAt(i);
                pendingEvents.RemoveAt(i);
                // Steps back so the element that shifted into slot i is checked too.
                i--;

                Character character = CharacterManager.instance.GetCharacter(timeline.characterName);
                if (character == null)
                {
                    // The event is still dropped, so it cannot hold the conversation open.
                    Debug.LogError("Conversation " + conversation.name + " has no character " + timeline.characterName);
                }
                else if (timelineEvent.dialogue != null)
                {
                    character.RunDialogue(timelineEvent.dialogue);
                }
            }
        }
    }

    void Finish()
    {
        // State is cleared before the callback, so a callback that starts another conversation
        // keeps its new state.
        System.Action done = onDone;
        conversation = null;
        onDone = null;
        pendingTimelines.Clear();
        pendingEvents.Clear();
        if (done != null)
        {
            done();
        }
    }
}
