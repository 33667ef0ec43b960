using UnityEngine;

[RequireComponent(typeof(SpriteStateHandler))]
public class PickUpItemInteraction : Interaction
{
    public string itemNameLocalisationKey;
    public Dialogue dialogue;

    /// <summary>
    /// interactiveCharacter is set by PointCharacterTowardsInteraction, which OnTouchEnd calls before this runs.
    /// </summary>
    protected override void DoInteraction()
    {
        SpeakCharacterAction speakAction = new SpeakCharacterAction(interactiveCharacter, dialogue);
        speakAction.onDoneEvent += AfterHavingSpoken;
        interactiveCharacter.stateMachine.RunAction(speakAction);
    }

    void AfterHavingSpoken()
    {
        // The item is added only after the line has finished, then the sprite is set to its
        // inactive state.
        InventoryManager.instance.AddItemByName(itemNameLocalisationKey, true);
        base.DoInteraction();

        // set state to inactive and not interactable
        GetComponent<SpriteStateHandler>().SetState(false);
    }
}
