/*
 * Holds the chain until a named counter compares against amount under the chosen Condition,
 * checking once on entry and then on every update. The counter value sits on the left of the
 * comparison, so LessThan with amount 3 passes when the counter reads 2.
 */
using UnityEngine;

public class CounterConditionStoryEvent : StoryEvent
{
    public enum Condition { LessThan, LessThanOrEqual, EqualTo, MoreThanOrEqual, MoreThan }

    public string counterName;
    public int amount;
    public Condition condition;

    public CounterConditionStoryEvent()
    {

    }
    
    public override string description
    {
        get
        {
            return "if '" + counterName + "' is " + condition.ToString() + " " + amount;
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
        CheckCondition();
    }

    public override void OnEventUpdate()
    {
        CheckCondition();
    }

    void CheckCondition()
    {
        if(CounterManager.instance == null)
        {
            return; //we don't create the instance because we don't want these being recorded / replayed
        }

        // At most one branch below matches the enum value. If none matches, met stays false and
        // the step keeps waiting.
        bool met = false;
        if (condition == Condition.LessThan)
            met = CounterManager.instance.GetCounterAmount(counterName) < amount;
        if (condition == Condition.LessThanOrEqual)
            met = CounterManager.instance.GetCounterAmount(counterName) <= amount;
        if (condition == Condition.EqualTo)
            met = CounterManager.instance.GetCounterAmount(counterName) == amount;
        if (condition == Condition.MoreThanOrEqual)
            met = CounterManager.instance.GetCounterAmount(counterName) >= amount;
        if (condition == Condition.MoreThan)
            met = CounterManager.instance.GetCounterAmount(counterName) > amount;

        if(met)
            manager.EndCurrentEvent(this);
    }

    /// <summary>
    /// Skipping ends the step without changing the counter, whatever its value.
    /// </summary>
    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }
}
