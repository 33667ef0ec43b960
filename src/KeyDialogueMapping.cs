/// <summary>
/// Reply spoken when the item with this key is used on an interaction.
/// </summary>
[System.Serializable]
public class KeyDialogueMapping
{
    public string key;
    public Dialogue dialogue;
}
