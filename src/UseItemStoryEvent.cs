/*
 * Waits for one of the names in itemName to be used on interaction. The onItemUsed handler
 * attached on entry accepts a listed item and then does one of two things. It either starts a walk
 * to the interaction for the interactive character, ending the step on arrival, or sets timer so
 * the next update ends the step. EndEvent detaches the handler before ending, and it is also
 * reached through Unlocked and fast-forward.
 */
using UnityEngine;

public class UseItemStoryEvent : StoryEvent
{
    public Interaction interaction;
    public string[] itemName;

    public bool walkFirst;

    bool timer;
    float count, duration = 0.1f;
    

    public UseItemStoryEvent()
    {

    }

    public override string description
    {
        get
        {
            return ("use " +itemName.Length +" on "+ interaction.name);
        }
    }

    public override bool hasExitCondition
    {
        get
        {
            return true;
        }
    }

    public override void OnEventEnter()
    {
        if(interaction != null)
        {
            interaction.onItemUsed += OnItemUsedOnInteraction;
        }
    }

    public override void OnEventUpdate()
    {
        if(timer)
        {
            count += Time.deltaTime;
            if (count > duration)
            {
                count = 0;

            }
            timer = false;
            EndEvent();
        }
    }

    public override void OnFastForward()
    {
        EndEvent();
    }

    public void Unlocked()
    {
        EndEvent();
    }

    void EndEvent()
    {
        if (interaction != null)
        {
            interaction.onItemUsed -= OnItemUsedOnInteraction;
        }

        manager.EndCurrentEvent(this);
    }

    /// <summary>
    /// Returns false for items that are not listed, which leaves the step waiting; the bool goes
    /// back to whoever raised onItemUsed on the interaction.
    /// </summary>
    bool OnItemUsedOnInteraction(string itemStr)
    {
        foreach (string item in itemName)
        {
            if (item == itemStr)
            {
                if (walkFirst)
                {
                    MoveToPointCharacterAction walkAction = interaction.CreateMoveAction(OnWalkActionComplete);
                    Character ch = CharacterManager.instance.interactiveCharacter;
                    ch.stateMachine.RunAction(walkAction);
                }

                else
                {
                    timer = true;
                }
                return true;
            }
        }

        return false;
    }

    void OnWalkActionComplete()
    {
        interaction.PointCharacterTowardsInteraction();
        EndEvent();
    }
}
