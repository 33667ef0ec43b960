/// <summary>
/// A line said at startTime seconds into the conversation. endTime follows startTime, so
/// Conversation.AdjustTime moves the whole event.
/// </summary>
[System.Serializable]
public class ConversationTimelineEvent
{
    public float startTime;
    public float duration = 2f;
    public Dialogue dialogue;

    public float endTime
    {
        get { return startTime + duration; }
    }

    /// <summary>
    /// Cuts this event's line if the character is still saying it.
    /// </summary>
    public void OnConversationInterupted(string characterName)
    {
        DialogueManager manager = DialogueManager.instance;
        if (manager != null && dialogue != null && manager.IsRunningDialouge && manager.currentSpeaker != null
            && manager.currentSpeaker.name == characterName && manager.currentLine == dialogue.text)
        {
            manager.Interrupt();
        }
    }
}
