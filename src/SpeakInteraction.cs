/*
 * Hands a dialogue to the interactive character's state machine as a speak action, optionally via
 * a move action first, then continues with the base interaction.
 */
using UnityEngine;

public class SpeakInteraction : Interaction
{
    public Dialogue dialogue;

    public SpeakInteraction() : base() { }

    override protected void DoInteraction()
    {
        SpeakCharacterAction speakAction = new SpeakCharacterAction(interactiveCharacter, dialogue);
        interactiveCharacter.stateMachine.RunAction(speakAction);

        base.DoInteraction();
    }

    override protected void DoInteractionAfterActivated()
    {
        // DoInteraction is passed as a delegate rather than called here, so when walking is
        // enabled CreateMoveAction decides when the speak action starts.
        if (walkToBeforeInteracting) CreateMoveAction(DoInteraction);
        else DoInteraction();
    }

    override protected string gizmoIconName { get { return "Icons/SpeakInteractionIcon.png"; } }
}
