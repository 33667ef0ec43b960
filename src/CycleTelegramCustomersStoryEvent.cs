/*
 * Moves the switchboard one customer up or down, plays a sound and ends at once; fast-forward
 * repeats the same work.
 */
using UnityEngine;

public class CycleTelegramCustomersStoryEvent : StoryEvent
{
    public SwitchboardPuzzle switchboard;
    public CycleType cycleType;
    public SoundSource sound;

    public enum CycleType
    {
        up,
        down
    }

    public override string description
    {
        get
        {
            return "cycle customers " + cycleType.ToString();
        }
    }

    public override void OnEventUpdate()
    {
        
    }

    public override void OnEventEnter()
    {
        // The two checks exclude each other because cycleType holds one value, so each entry moves
        // exactly one step before the sound plays.
        if (cycleType == CycleType.down)
        {
            switchboard.cycleDownOneCustomer();
        }
        if (cycleType == CycleType.up)
        {
            switchboard.cycleUpOneCustomer();
        }
        sound.PlaySound();
        manager.EndCurrentEvent(this);
    }

    public override void OnFastForward()
    {
        OnEventEnter();
    }
}
