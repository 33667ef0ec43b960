/*
 * Ends once the linked PopupPuzzle reports completed, checking on entry and then on each update.
 * Fast-forward ends the step without marking the puzzle as solved.
 */
using UnityEngine;

public class SolvedPopUpPuzzleConditionStoryEvent : StoryEvent
{
    public PopupPuzzle puzzle;

    public SolvedPopUpPuzzleConditionStoryEvent()
    {

    }

    public override string description
    {
        get
        {
            return puzzle.name;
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
        //if already ran, move on...
        if(puzzle.completed)
        {
            InteractionRan();
        }
    }

    public override void OnEventUpdate()
    {
        if(puzzle.completed)
        {
            InteractionRan();
        }
    }

    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }

    void InteractionRan()
    {
        manager.EndCurrentEvent(this);
    }
}
