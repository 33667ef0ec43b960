/*
 * Shows an inspect popup when the interaction runs and finishes the base interaction only when
 * that popup closes. The triggered flag marks an open popup and is saved after the base tokens, so
 * a restored save can hook the popup's end again.
 */
using UnityEngine;
using System.Text;

public class InspectInteraction : Interaction
{
    public InspectPopup inspectPopup;

    public bool RunOnSubsequentClicks;
    public Dialogue subsequentClickDenialDialogue;

    //These all need to be serialised
    private bool triggered = false;

    protected override void DoInteraction()
    {
        PointCharacterTowardsInteraction();

        // Stays true until OnPopupEnded runs, so a save taken while the popup is open records the
        // popup as running.
        triggered = true;

        inspectPopup.Activate(OnPopupEnded);
    }

    private void OnPopupEnded()
    {
        triggered = false;

        base.DoInteraction();
    }

    protected override void DoInteractionAfterActivated()
    {
        if (RunOnSubsequentClicks == true)
        {
            if (walkToBeforeInteracting)
            {
                CreateMoveAction(DoInteraction);
            }
            else
            {
                DoInteraction();
            }
        }
        else
        {
            interactiveCharacter = CharacterManager.instance.interactiveCharacter;
            interactiveCharacter.RunDialogue(subsequentClickDenialDialogue);
        }
    }

    public override void GetSerialisedString(StringBuilder sb)
    {
        base.GetSerialisedString(sb);
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(triggered));
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        base.DeserialiseTokens(tokens);
        // The flag is the last token, after every token the base class writes.
        bool popupRunning = SerialisationUtility.DeserialiseBool(tokens[tokens.Length - 1]);

        if (popupRunning)
        {
            inspectPopup.OnInspectEnded += OnPopupEnded;
        }
    }
}
