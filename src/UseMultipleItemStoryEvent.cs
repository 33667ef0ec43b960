/*
 * OnStart hooks a lambda onto each Interaction's onItemUsed, and OnItemUsed filters item uses by
 * checking that this step is the manager's currentEvent and that the item is listed. A match
 * records currentInteraction and then either ends through Unlocked or walks character to the
 * interaction's position plus pointToWalkToOffset. When the walk raises onDoneEvent, input is
 * restored and the step ends. walkDestination and currentInteraction are cleared on arrival and on
 * rewind.
 */
using UnityEngine;

/// <summary>
/// Story step that waits until one of itemName is used on one of interactions; with walkBefore it walks character
/// there through doWalk, then ends.
/// </summary>
public class UseMultipleItemStoryEvent : StoryEvent
{
    public Character character;
    public bool walkBefore;
    public bool disableWalk;

    [HideInInspector]
    public Vector2 walkDestination;

    public Interaction[] interactions;
    [HideInInspector]
    public Interaction currentInteraction;

    public string[] itemName;

    private MoveToPointCharacterAction walkAction;

    /// <summary>
    /// Taken from TouchManager's disabledTokenCounter only when character is the interactive
    /// character, and given back when the walk finishes.
    /// </summary>
    TokenCounter.Token inputDisableToken;
    bool isWalking;

    public UseMultipleItemStoryEvent()
    {

    }

    public override string description
    {
        get
        {
            return (character.name +  " use "
                + itemName.Length + " on "
                + interactions.Length);
        }
    }

    public override bool hasExitCondition
    {
        get
        {
            return true;
        }
    }

    public override void OnEventUpdate()
    {
        
    }
    
    public void doWalk(Vector2 destination)
    {
        isWalking = true;
        if(disableWalk)
        {
            // With disableWalk, input is switched off for the whole walk and switched back on in
            // OnReachedDestination.
            TouchManager.instance.inputEnabled = false;
        }

        if (character == CharacterManager.instance.interactiveCharacter)
        {
            inputDisableToken = TouchManager.instance.disabledTokenCounter.AddToken();
        }

        MoveToPointCharacterAction walkAction = new MoveToPointCharacterAction(character, destination, true, false);
        walkAction.onDoneEvent += OnReachedDestination;
        character.stateMachine.RunAction(walkAction);
    }

    public override void OnEventEnter()
    {
        isWalking = false;
    }

    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }

    void OnReachedDestination()
    {
        if(disableWalk)
        {
            TouchManager.instance.inputEnabled = true;
        }

        if (inputDisableToken != null)
        {
            TouchManager.instance.disabledTokenCounter.RemoveToken(inputDisableToken);
        }

        isWalking = false;
        walkDestination = new Vector2(0,0);
        currentInteraction = null;
        manager.EndCurrentEvent(this);
    }

    public override void OnStart(StoryEventManager manager)
    {
        base.OnStart(manager);
        foreach (Interaction interaction in interactions)
        {
            // Each lambda captures its own interaction, so OnItemUsed knows which one reported the
            // item. The handlers are added on every OnStart and are not removed in this class.
            interaction.onItemUsed += itemStr => OnItemUsed(interaction, itemStr);
        }
    }

    bool OnItemUsed(Interaction interaction, string itemStr)
    {
        // Returning false leaves item uses outside this step, or of items not listed, unclaimed.
        // For example, with two keys in itemName, using a third key gives IndexOf -1 and a false
        // result.
        if (manager.currentEvent != this || System.Array.IndexOf(itemName, itemStr) < 0)
        {
            return false;
        }
        currentInteraction = interaction;
        if (walkBefore)
        {
            walkDestination = (Vector2)interaction.transform.position + interaction.pointToWalkToOffset;
            doWalk(walkDestination);
        }
        else
        {
            Unlocked();
        }
        return true;
    }

    public override void OnRewind()
    {
        isWalking = false;
        walkDestination = new Vector2(0, 0);
        currentInteraction = null;
    }
    
    public void Unlocked()
    {
        manager.EndCurrentEvent(this);
    }
}
