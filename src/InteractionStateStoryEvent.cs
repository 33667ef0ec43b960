/*
 * Applies a set of state changes to interactions: for each entry only the properties whose Affect
 * flag is set are changed, each followed by CheckClickable, and the event then ends. Fast-forward
 * runs the same pass, so skipped steps leave the interactions in the same state.
 */
using UnityEngine;
using System;

public class InteractionStateStoryEvent : StoryEvent
{
    /// <summary>
    /// Record, editable in the inspector, that pairs an interaction with four optional changes; a
    /// State value is ignored unless its matching Affect flag is true.
    /// </summary>
    [Serializable]
    public class interactionToAffect
    {
        public Interaction interaction;

        [Header("Clickable")]
        public bool AffectClickable;
        public bool ClickableState;

        [Header("Active")]
        public bool AffectActive;
        public bool ActiveState;

        [Header("Carry")]
        public bool AffectCarry;
        public bool CarryState;
        [Header("Puzzle")]
        public bool AffectPuzzle;
        public bool PuzzleState;
    }

    public interactionToAffect[] Interactions;

    public override string description
    {
        get
        {
            return "Be careful with " + Interactions.Length;
        }
    }


    public override void OnEventEnter()
    {
        // Entries are applied in array order, so if two entries change the same property of one
        // interaction, the later entry wins.
        foreach (var entry in Interactions)
        {
            if (entry.interaction != null)
            {
                if (entry.AffectClickable)
                {
                    entry.interaction.SetClickable(entry.ClickableState);
                    entry.interaction.CheckClickable();
                }
                if (entry.AffectActive)
                {
                    entry.interaction.SetActive(entry.ActiveState);
                    entry.interaction.CheckClickable();
                }
                if (entry.AffectCarry)
                {
                    entry.interaction.SetCarry(entry.CarryState);
                    entry.interaction.CheckClickable();
                }
                if (entry.AffectPuzzle)
                {
                    entry.interaction.SetPuzzle(entry.PuzzleState);
                    entry.interaction.CheckClickable();
                }
            }
            else
            {
                // A null interaction is logged with the chain's name and current index and
                // skipped; the remaining entries are still applied.
                Debug.Log("Missing interaction: " + manager.name + " " + manager.currentIndex);
            }
        }
        manager.EndCurrentEvent(this);
    }

    public override void OnFastForward()
    {
        OnEventEnter();
    }
}
