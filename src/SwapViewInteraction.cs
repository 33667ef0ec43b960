/*
 * Speaks firstInteractionDialogue on the first interaction and subsequentInteractionDialogue on
 * each later one, walking to the point first on later taps when walkToBeforeInteracting is set;
 * each run ends with base.DoInteraction.
 */
using UnityEngine;

public class SwapViewInteraction : Interaction
{
    public Dialogue firstInteractionDialogue;
    public Dialogue subsequentInteractionDialogue;

    protected override void DoInteraction()
    {
        SpeakCharacterAction speakAction = new SpeakCharacterAction(interactiveCharacter, firstInteractionDialogue);
        interactiveCharacter.stateMachine.RunAction(speakAction);

        // Sets hasActivated, so later taps reach DoInteractionAfterActivated.
        base.DoInteraction();
    }

    protected override void DoInteractionAfterActivated()
    {
        if (!walkToBeforeInteracting)
        {
            SpeakCharacterAction speakAction = new SpeakCharacterAction(interactiveCharacter, subsequentInteractionDialogue);
            interactiveCharacter.stateMachine.RunAction(speakAction);
            base.DoInteraction();
        }
        else
        {
            // The walk is created without a callback; ReachedInteractionAgain is attached to its
            // done event instead.
            MoveToPointCharacterAction moveAction = CreateMoveAction();
            moveAction.onDoneEvent += ReachedInteractionAgain;
            interactiveCharacter.stateMachine.RunAction(moveAction);
        }
        
    }

    void ReachedInteractionAgain()
    {
        SpeakCharacterAction speakAction = new SpeakCharacterAction(interactiveCharacter, subsequentInteractionDialogue);
        interactiveCharacter.stateMachine.RunAction(speakAction);
        base.DoInteraction();
    }
}
