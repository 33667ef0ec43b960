/*
 * Base class for tappable scene objects. A tap arrives in OnTouchEnd, which diverts a selected
 * Gavin or Robot item, otherwise offers any selected item to OnUseItem, then turns the player
 * character, checks the conditions and runs DoInteraction on first use or
 * DoInteractionAfterActivated once hasActivated is set, walking to an offset point first if
 * configured. Whether the object can be clicked comes from four flags that checkInteraction
 * combines to enable or disable its Collider2D components. Seven flags are saved in a fixed order
 * that subclasses extend by appending tokens.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using NodeCanvas.DialogueTrees;

[RequireComponent(typeof(Collider2D))]
public abstract class Interaction : SerialisationBehaviour
{
    /// <summary>
    /// Subscribers to onItemUsed can claim a used item; with several subscribers only the last
    /// one's return value reaches OnUseItem.
    /// </summary>
    public delegate bool ItemUsedDelegate(string itemName);
    public event ItemUsedDelegate onItemUsed;

    [System.Serializable]
    public class Mapping
    {
        public string itemName;
        public Conversation conversation;

        public bool removeItemFromInventory;
    }

    /// <summary>
    /// Set by DoInteraction; once true, later taps go to DoInteractionAfterActivated instead.
    /// </summary>
    public bool hasActivated { get; protected set; }
    public bool interactedWithOnce { get; protected set; }
    public InteractionCondition[] conditions = new InteractionCondition[0];
    public bool clickable = true;
    [HideInInspector]
    public bool activated = true;
    [HideInInspector]
    public bool PuzzleActiveState = true;
    [HideInInspector]
    public bool CarryActiveState = true;

    public Highlight highlight = Highlight.Default;
    public List<KeyDialogueMapping> wrongItemDialogueMappings = new List<KeyDialogueMapping>();
    public List<Mapping> wrongItemConversationMappings;
    public bool walkToBeforeInteracting = false;
    public bool walkToBeforeWrongItemResponse = false;
    public Vector2 pointToWalkToOffset = Vector2.zero;
    [HideInInspector]
    public bool triggeredByClick = true;
    protected Character interactiveCharacter;
    [HideInInspector]
    public bool CanClick = false;
    [HideInInspector]
    public bool hideModularHighlight = false;

    public enum Highlight
    {
        Default,
        Ring,
        ExitUp,
        ExitDown,
        ExitLeft,
        ExitRight,
        StairsUp,
        StairsDown,
        SwapView,
        Speech,
        GavinLift,
        GavinPlace,
        GavinClick,
        Hidden,
        Aim,
    }

    public event System.Action onDoneEvent;
    protected const float walkToThresholdRadius = 0.1f;

    /// <summary>
    /// Seconds within which a second tap on the same object counts as a double tap in
    /// CreateMoveAction.
    /// </summary>
    private const float doubleTapThreshold = 0.4f;
    protected float lastTimePicked = 0;

    virtual protected string gizmoIconName
    {
        get
        {
            return "Icons/InteractionDefaultIcon.png";
        }
    }

    Collider2D[] colliders;
    Dialogue dialogue;


    virtual protected void Start()
    {
        hasActivated = false;
        interactedWithOnce = false;
        clickable = clickable;
        SetClickable(clickable);
        SetActive(activated);
        CheckClickable();
        //Move active state checker to here rather than serialisable behaviour
        base.Start();
    }
    public void SetClickable(bool canBeClicked)
    {

        CanClick = canBeClicked;
    }
    public void SetActive(bool active)
    {
        activated = active;
    }
    public void SetPuzzle(bool puzzleAffected)
    {

        PuzzleActiveState = puzzleAffected;
    }
    public void SetCarry(bool carryAffected)
    {
        CarryActiveState = carryAffected;
    }
    /// <summary>
    /// Collider state changes only at the end of the frame, because checkInteraction waits before
    /// acting; call this after any of the Set methods for the change to take effect.
    /// </summary>
    public void CheckClickable()
    {
        StartCoroutine(checkInteraction());
    }
    public IEnumerator checkInteraction()
    {
        yield return new WaitForEndOfFrame();
        // This also fills the colliders array that RectOverlapsCollider reads, so that method
        // relies on this having run at least once.
        colliders = transform.GetComponents<Collider2D>();
        // Clickable only when all four flags are true; for example, CanClick true with
        // PuzzleActiveState false disables every collider on the object.
        if (activated && CanClick && PuzzleActiveState && CarryActiveState)
        {
            clickable = true;
            foreach (Collider2D col in colliders)
            {
                col.enabled = true;
            }
        }
        if (!activated || !CanClick || !PuzzleActiveState || !CarryActiveState)
        {
            clickable = false;
            foreach (Collider2D col in colliders)
            {
                col.enabled = false;
            }
        }
    }
    virtual protected void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, gizmoIconName, true);
    }

    virtual protected void OnDrawGizmosSelected()
    {
        if (walkToBeforeInteracting)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere((Vector2)transform.position + pointToWalkToOffset, walkToThresholdRadius);
        }
    }

    virtual public void OnTouchEnd(OnTapData data)
    {
        bool removeFromInventory = false;
        // An item selected at tap time is deselected at the end of a completed interaction; a
        // failing condition returns early and leaves it selected.
        if (InventoryManager.instance.selectedItem != null)
        {
            print(InventoryManager.instance.selectedItem.nameLocalisationKey);
            removeFromInventory = true;
        }
		HighlightManager.instance.ShowInteractHighlight (this);
        // Gavin and Robot items are handled entirely by HandleGavinItemTouchEnd, which deselects
        // them, so nothing else in this method runs for them.
        if (InventoryManager.instance.selectedItem != null &&
			(InventoryManager.instance.selectedItem.nameLocalisationKey == "Gavin" 
			|| InventoryManager.instance.selectedItem.nameLocalisationKey == "Robot"
			))
        {
            HandleGavinItemTouchEnd();
            return;
        }
        else if (GetType() != typeof(UseItemInteraction) && GetType() != typeof(EnterOtherSceneInteraction))
        {
            // The base OnUseItem returns true unless it found no response for the item at all, so
            // a selected item normally ends the tap here once its response has started.
            if (InventoryManager.instance.selectedItem != null
                && OnUseItem(InventoryManager.instance.selectedItem))
            {
                removeFromInventory = false;
                InventoryManager.instance.DeselectItem();
                return;
            }
        }
            
        PointCharacterTowardsInteraction();

    
        // The first failing condition stops the interaction, and the item stays selected.
        foreach (InteractionCondition condition in conditions)
        {
            if (!condition.OnCheckInteraction())
            {
                removeFromInventory = false;
                return;
            }
        }

        // First use runs DoInteraction, after a walk when walkToBeforeInteracting is set; the
        // walk's done event then calls DoInteraction.
        if (hasActivated == false)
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
            DoInteractionAfterActivated();
        }

        // SelectGavinInteraction selects its own item in DoInteraction, so deselecting here would
        // undo that, and UseItemInteraction deselects in its own DoInteraction.
        if (removeFromInventory && GetType() != typeof(UseItemInteraction) && GetType() != typeof(SelectGavinInteraction))
            InventoryManager.instance.DeselectItem();
        removeFromInventory = false;
    }


    /// <summary>
    /// Decides whether deselecting Gavin or Robot should play the deny dialogue: not when the
    /// tapped object is an EnterOtherSceneInteraction, and not when OnUseItem accepts the item. The
    /// flag is written to the matching SelectGavinInteraction before DeselectItem, whose
    /// deselection handler reads it.
    /// </summary>
    void HandleGavinItemTouchEnd()
    {
        string itemName = InventoryManager.instance.selectedItem.nameLocalisationKey;
        bool shouldRunDenyDialogue = true;

		if (GetType() == typeof(EnterOtherSceneInteraction))
        {
            shouldRunDenyDialogue = false;
        }

        if (GetType() != typeof(UseItemInteraction) && GetType() != typeof(EnterOtherSceneInteraction))
        {
            if (OnUseItem(InventoryManager.instance.selectedItem))
            {
                shouldRunDenyDialogue = false;
            }
        }

        if(itemName == "Gavin")
        {
            // The matching SelectGavinInteraction must exist in the scene, because its static
            // instance is used directly.
            SelectGavinInteraction.gavinInstance.RunDialogueOnDeselect = shouldRunDenyDialogue;
        }
        else if(itemName == "Robot")
        {
            SelectGavinInteraction.robotInstance.RunDialogueOnDeselect = shouldRunDenyDialogue;
        }
        else
        {
            Debug.LogError("Interaction.OnTouchEnd handling unkown Gavin item. This will result in undesired behaviour.");
        }

        InventoryManager.instance.DeselectItem();
    }

    /// <summary>
    /// Stops the player character, sets it idle and turns it left or right toward this object.
    /// </summary>
    public void PointCharacterTowardsInteraction()
    {
        // point character towards interaction
        interactiveCharacter = CharacterManager.instance.interactiveCharacter;
        interactiveCharacter.mover.StopMovement();
        interactiveCharacter.animationController.ChangeState(CharacterAnimationState.Idle);
        Vector2 dir = transform.GetPosition2D() - interactiveCharacter.transform.GetPosition2D();
        Debug.DrawLine(interactiveCharacter.transform.GetPosition2D(), interactiveCharacter.transform.GetPosition2D() + dir, Color.red, 1f);
        // Dropping y leaves only the horizontal direction: a vector of (3, -5) becomes (1, 0)
        // after normalising, so height never affects the heading.
        dir.y = 0;
        dir.Normalize();

        interactiveCharacter.characterHeading.SetHeading(UVector2.GetHeading(dir));
    }

    virtual public bool OnUseItem(InventoryItem item)
    {
        // Puts the last tap 1.4 seconds in the past so a following CreateMoveAction is never
        // treated as a double tap; at Time.time 10 this stores 8.6, and a move at 10.2 sees a gap
        // of 1.6, above the 0.4 threshold.
        lastTimePicked = Time.time - doubleTapThreshold - 1f;
        interactiveCharacter = CharacterManager.instance.interactiveCharacter;

        string itemUsed = item.nameLocalisationKey.ToString();
        bool callbackResult = false;

        if (onItemUsed != null)
        {
            callbackResult = onItemUsed(itemUsed);
        }

        // Response order when no subscriber claimed the item: a matching dialogue mapping, then a
        // matching conversation mapping, then the item's default Gavin dialogue when the current
        // character is Gavin, then its default dialogue.
        if (!callbackResult)
        {
            var mapping = wrongItemDialogueMappings.Find(delegate (KeyDialogueMapping m) {
                return m.key == item.nameLocalisationKey;
            });

            var conversationmapping = wrongItemConversationMappings.Find(delegate (Mapping m) {
                return m.itemName == itemUsed;
            });

            dialogue = null;
            Conversation nodecanvasConversation = null;
            if (mapping != null)
            {
                dialogue = mapping.dialogue;
            }else if(mapping == null && conversationmapping != null)
            {
                nodecanvasConversation = conversationmapping.conversation;
            }

            if (mapping == null && conversationmapping == null)
            {
                if (interactiveCharacter.name == CharacterNames.GetNameStringForCharacter(CharacterNames.NamedCharacter.Gavin)
                    && item.defaultGavinUseDialogue.Count > 0)
                {
                    dialogue = item.defaultGavinUseDialogue.GetRandom();
                }
                else if (item.defaultUseDialogue.Count > 0)
                {
                    dialogue = item.defaultUseDialogue.GetRandom();
                }
                else
                {
                    Debug.LogError("interaction " + name + " missed dialogue for item " + item.nameLocalisationKey);
                    // Only this path returns false; every other path, including an item claimed by
                    // a subscriber, returns true.
                    return false;
                }
            }
            
            PointCharacterTowardsInteraction();

            if (dialogue != null)
            {
                if (walkToBeforeWrongItemResponse)
                {
                    MoveToPointCharacterAction moveAction = CreateMoveAction(delegate ()
                    {
                        interactiveCharacter.RunDialogue(dialogue);
                    });

                    interactiveCharacter.stateMachine.RunAction(moveAction);
                }
                else
                {
                    interactiveCharacter.RunDialogue(dialogue);
                }

            }else if(nodecanvasConversation != null)
            {
                if (walkToBeforeWrongItemResponse)
                {
                    MoveToPointCharacterAction moveAction = CreateMoveAction(delegate ()
                    {
                        ConversationTimelineManager.instance.RunConversation(nodecanvasConversation, null);
                    });

                    interactiveCharacter.stateMachine.RunAction(moveAction);
                }
                else
                {
                    ConversationTimelineManager.instance.RunConversation(nodecanvasConversation, null);
                }
            }
        }

        return true;

    }
    public MoveToPointCharacterAction CreateMoveAction(System.Action callback = null)
    {
        interactiveCharacter = CharacterManager.instance.interactiveCharacter;
        MoveToPointCharacterAction moveAction = null;
        // A double tap is a second tap on the object the touch manager last picked within 0.4
        // seconds of the previous one; only then can the overrideAnimDir argument be true, and a
        // failing condition forces it back to false.
        if (TouchManager.instance.lastPickedObject == transform && Time.time - lastTimePicked < doubleTapThreshold)
        {
            bool overrideAnimDir = true;
            foreach (InteractionCondition condition in conditions)
            {
                if (!condition.OnCheckInteraction())
                {
                    lastTimePicked = Time.time;
                    overrideAnimDir = false;
                    moveAction = new MoveToPointCharacterAction(interactiveCharacter, (Vector2)transform.position + pointToWalkToOffset, true, overrideAnimDir);
                    return moveAction;
                }
            }

            moveAction = new MoveToPointCharacterAction(interactiveCharacter, (Vector2)transform.position + pointToWalkToOffset, true, overrideAnimDir);
        }
        else
        {
            // Any tap that is not a double tap restarts the timer.
            lastTimePicked = Time.time;
            moveAction = new MoveToPointCharacterAction(interactiveCharacter, (Vector2)transform.position + pointToWalkToOffset, true, false);
        }

        if (callback != null)
        {
            moveAction.onDoneEvent += callback;
        }

        // The action is handed to the character's state machine here as well as returned to the
        // caller.
        interactiveCharacter.stateMachine.RunAction(moveAction);

        return moveAction;
    }

    /// <summary>
    /// Tests the given rect against the world bounds of enabled BoxCollider2D components only;
    /// other collider shapes are ignored.
    /// </summary>
    public bool RectOverlapsCollider(Rect otherRect)
    {
        foreach (Collider2D col in colliders)
            if (col.enabled)
            {
                BoxCollider2D boxCollider2D = col as BoxCollider2D;
                if (boxCollider2D != null)
                {
                    Rect rect = new Rect(boxCollider2D.bounds.min, boxCollider2D.bounds.size);
                    if (otherRect.Overlaps(rect))
                    {
                        return true;
                    }
                }
            }
        return false;
    }

    /// <summary>
    /// Marks the interaction as used and raises onDoneEvent; subclasses call this when their own
    /// work finishes, which may be after a popup, a line of dialogue or a walk.
    /// </summary>
    virtual protected void DoInteraction()
    {
        interactedWithOnce = true;
        hasActivated = true;
        if (onDoneEvent != null)
            onDoneEvent();
    }

    virtual protected void DoInteractionAfterActivated()
    {
    }

    /// <summary>
    /// Reads tokens 0 to 6; subclasses read their own values from index 7 onward.
    /// </summary>
    override protected void DeserialiseTokens(string[] tokens)
    {
        // Token order must match GetSerialisedString.
        hasActivated = SerialisationUtility.DeserialiseBool(tokens[0]);
        clickable = SerialisationUtility.DeserialiseBool(tokens[1]);
        interactedWithOnce = SerialisationUtility.DeserialiseBool(tokens[2]);
        activated = SerialisationUtility.DeserialiseBool(tokens[3]);
        CanClick = SerialisationUtility.DeserialiseBool(tokens[4]);
        PuzzleActiveState = SerialisationUtility.DeserialiseBool(tokens[5]);
        CarryActiveState = SerialisationUtility.DeserialiseBool(tokens[6]);
    }

    /// <summary>
    /// Writes seven separated values; a subclass that appends must add a separator first so its
    /// value lands at index 7.
    /// </summary>
    override public void GetSerialisedString(StringBuilder sb)
    {
        sb.Append(SerialisationUtility.Serialise(hasActivated));
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(clickable));
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(interactedWithOnce));
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(activated));
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(CanClick));
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(PuzzleActiveState));
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(CarryActiveState));
    }

    public override bool IsSingleInstance
    {
        get
        {
            return false;
        }
    }
}
