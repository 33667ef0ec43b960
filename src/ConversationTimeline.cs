using System.Collections.Generic;

/// <summary>
/// What one character says in a Conversation, as timed events.
/// </summary>
[System.Serializable]
public class ConversationTimeline
{
    public string characterName;
    public List<ConversationTimelineEvent> events = new List<ConversationTimelineEvent>();
}
