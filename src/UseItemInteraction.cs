/*
 * Responds to taps with interactDialogue, then furtherInteractDialogue, until the item keyed by
 * correctItemKey is used on it. That item plays correctItemDialogue, after which the item is
 * reported used and the interaction activates, so later taps play dialogueAfterActivated.
 */
using UnityEngine;

public class UseItemInteraction : Interaction
{
    public string correctItemKey = string.Empty;
    public Dialogue interactDialogue, furtherInteractDialogue, dialogueAfterActivated;
    public Dialogue correctItemDialogue;

    /// <summary>
    /// Holds the correct item between OnUseItem and OnSpeakDone.
    /// </summary>
    InventoryItem item;
    
    protected override void DoInteraction()
    {
        // Interaction.OnTouchEnd skips its item step for this type, so an item still selected is
        // handled and deselected here.
        if (InventoryManager.instance.selectedItem != null)
        {
            OnUseItem(InventoryManager.instance.selectedItem);
            InventoryManager.instance.DeselectItem();
            return;
        }

        Dialogue dialogue;

        if (interactedWithOnce == false)
        {
            dialogue = interactDialogue;
        }
        else
        {
            dialogue = furtherInteractDialogue;
        }

        // base.DoInteraction is not called here, so hasActivated stays false until the correct
        // item is used.
        interactedWithOnce = true;

        SpeakCharacterAction speakAction = new SpeakCharacterAction(interactiveCharacter, dialogue);
        interactiveCharacter.stateMachine.RunAction(speakAction);
    }

    protected override void DoInteractionAfterActivated()
    {
        SpeakCharacterAction speakAction = new SpeakCharacterAction(interactiveCharacter, dialogueAfterActivated);
        interactiveCharacter.stateMachine.RunAction(speakAction);
    }

    void RightItemUsed(InventoryItem item)
    {
        this.item = item;
        // The item is reported used in OnSpeakDone, once the line has ended.
        OnReachedinteraction();
    }

    override public bool OnUseItem(InventoryItem item)
    {
        interactiveCharacter = CharacterManager.instance.interactiveCharacter;
        print("checking item");

        if (correctItemKey == item.nameLocalisationKey)
        {
            RightItemUsed(item);
            return true;
        }

        base.OnUseItem(item);
        // Any other item gets the base wrong-item response, and false is returned.
        return false;
    }

    void OnReachedinteraction()
    {
        SpeakCharacterAction speakAction = new SpeakCharacterAction(interactiveCharacter, correctItemDialogue);
        interactiveCharacter.stateMachine.RunAction(speakAction);
        speakAction.onDoneEvent += OnSpeakDone;
    }
    void OnSpeakDone()
    {
        InventoryManager.instance.ItemUsed(item);
        base.DoInteraction();
    }
}
