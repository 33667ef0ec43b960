using System.Collections;

/// <summary>
/// Says a line through the DialogueManager and completes when the line ends.
/// </summary>
public class SpeakCharacterAction : CharacterAction
{
    private Dialogue dialogue;

    public SpeakCharacterAction(Character character, Dialogue dialogue)
        : base(character)
    {
        this.dialogue = dialogue;
    }

    protected override void OnRun()
    {
        if (dialogue != null && DialogueManager.instance != null)
        {
            DialogueManager.instance.RunDialogue(character, dialogue, RaiseDone);
        }
        else
        {
            character.StartCoroutine(DoneNextFrame());
        }
    }

    private IEnumerator DoneNextFrame()
    {
        yield return 0;
        RaiseDone();
    }
}
