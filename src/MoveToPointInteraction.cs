/*
 * Walks the player character to this object's point with touch input disabled and the inventory
 * hidden, then restores both, optionally unlocks a chained walk interaction and optionally
 * disables itself. The running flag is saved after the base tokens so that a walk in progress at
 * save time starts again when the object starts.
 */
using UnityEngine;

public class MoveToPointInteraction : Interaction
{
    public MoveToPointInteraction walkInteractionToActivate = null;
    public bool disableOnReachedDestination = false;

    TokenCounter.Token inputDisabledToken;
    TokenCounter.Token inventoryDisabledToken;

    bool running = false;

    protected override void Start()
    {
        base.Start();
        // A walk restored as in progress is started again here, taking new input and inventory
        // tokens.
        if (running)
        {
            DoInteraction();
        }
    }

    protected override void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Vector2 point = (Vector2)transform.position + pointToWalkToOffset;
        Gizmos.DrawWireSphere(new Vector3(point.x, point.y, 0), walkToThresholdRadius);
    }

    protected override void DoInteraction()
    {
        running = true;

        // Each token taken here is returned in OnReachedDestination; until then touch input stays
        // disabled and the inventory stays hidden.
        inputDisabledToken = TouchManager.instance.disabledTokenCounter.AddToken();
        inventoryDisabledToken = InventoryGUI.instance.AddHideCounter();

        Character character = CharacterManager.instance.interactiveCharacter;
        Vector2 point = (Vector2)transform.position + pointToWalkToOffset;
        MoveToPointCharacterAction moveAction = new MoveToPointCharacterAction(character, point, false, false);
        moveAction.onDoneEvent += OnReachedDestination;
        character.stateMachine.RunAction(moveAction);
    }
    private void OnReachedDestination()
    {
        if (walkInteractionToActivate != null)
        {
            walkInteractionToActivate.SetClickable(true);
            walkInteractionToActivate.CheckClickable();
        }
        if (disableOnReachedDestination)
        {
            SetClickable(false);
        }
        // Re-evaluates this object's colliders after the optional SetClickable(false) above.
        CheckClickable();
        TouchManager.instance.disabledTokenCounter.RemoveToken(inputDisabledToken);
        InventoryGUI.instance.RemoveHideCounter(inventoryDisabledToken);

        running = false;
    }
    override public void GetSerialisedString(System.Text.StringBuilder sb)
    {
        base.GetSerialisedString(sb);
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(running));
    }
    override protected void DeserialiseTokens(string[] tokens)
    {
        base.DeserialiseTokens(tokens);
        running = SerialisationUtility.DeserialiseBool(tokens[tokens.Length - 1]);
    }

    /// <summary>
    /// Every later tap repeats the walk.
    /// </summary>
    override protected void DoInteractionAfterActivated()
    {
        DoInteraction();
    }
}
