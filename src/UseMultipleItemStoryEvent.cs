using UnityEngine;

/// <summary>
/// Story step that walks character to the destination given to doWalk, then ends; doWalk must be called from
/// outside to start it.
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

    TokenCounter.Token inputDisableToken;
    bool doIt;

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
        doIt = true;
        // disableWalk turns off all touch input until the destination is reached.
        if(disableWalk)
        {
            TouchManager.instance.inputEnabled = false;
        }

        if (character == CharacterManager.instance.interactiveCharacter)
        {
            // The token is released in OnReachedDestination, so input stays blocked until the walk
            // completes.
            inputDisableToken = TouchManager.instance.disabledTokenCounter.AddToken();
        }

        MoveToPointCharacterAction walkAction = new MoveToPointCharacterAction(character, destination, true, false);
        walkAction.onDoneEvent += OnReachedDestination;
        character.stateMachine.RunAction(walkAction);
    }

    public override void OnEventEnter()
    {
        doIt = false;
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

        doIt = false;
        // Destination and target are cleared so a later run does not reuse them.
        walkDestination = new Vector2(0,0);
        currentInteraction = null;
        manager.EndCurrentEvent(this);
    }

    public override void OnStart(StoryEventManager manager)
    {
        base.OnStart(manager);
    }

    public override void OnRewind()
    {
        doIt = false;
        walkDestination = new Vector2(0, 0);
        currentInteraction = null;
    }
    
    /// <summary>
    /// Ends the step directly without walking or restoring input.
    /// </summary>
    public void Unlocked()
    {
        manager.EndCurrentEvent(this);
    }
}
