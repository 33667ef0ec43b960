/*
 * On every entry of a tagged object into this trigger, looks up the character by name and runs the
 * assigned dialogue on it.
 */
using UnityEngine;

public class ChaseTriggerDialogue : MonoBehaviour
{
    public string tagToTriggerOn;
    public string characterName;
    public Dialogue dialogue;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(tagToTriggerOn))
        {
            CharacterManager.instance.GetCharacter(characterName).RunDialogue(dialogue);
        }
    }
}
