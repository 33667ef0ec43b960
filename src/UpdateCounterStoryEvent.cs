/*
 * Adds updateAmount to counterName, or sets the counter to that value, in CounterManager. It then
 * logs the resulting value with the manager's currentIndex and ends at once. Without a
 * CounterManager it logs an error and still ends, so the chain is not held up here. Fast-forward
 * runs the same update again.
 */
using UnityEngine;

public class UpdateCounterStoryEvent : StoryEvent
{
    public enum UpdateType { Add, Set }

    public UpdateType updateType;
    public string counterName;
    /// <summary>
    /// Used as the change for Add and as the new value for Set; the default is 1.
    /// </summary>
    public int updateAmount = 1;

    public UpdateCounterStoryEvent()
    {

    }
    
    public override string description
    {
        get
        {
            if (updateType == UpdateType.Add)
                return "Add " + updateAmount + " to '" + counterName + "'";
            else
                return "Set '" + counterName + "' to " + updateAmount;
        }
    }
    
    public override void OnEventEnter()
    {
        // A missing CounterManager is not created here.
        if(CounterManager.instance != null)
        {
            if (updateType == UpdateType.Set)
            {
                CounterManager.instance.SetCounter(counterName, updateAmount);
                Debug.Log(counterName + " " + CounterManager.instance.GetCounterAmount(counterName) + " (set ("+manager.currentIndex+"))");
            }
            if (updateType == UpdateType.Add)
            {
                CounterManager.instance.UpdateCounter(counterName, updateAmount);
                Debug.Log(counterName + " " + CounterManager.instance.GetCounterAmount(counterName)+ " (add ("+ manager.currentIndex + "))");
            }
        }
        else
        {
            Debug.LogError("UpdateCounterStoryEvent called but there is no CounterManager setup. No counter was updated. Story continues.");
        }

        manager.EndCurrentEvent(this);
    }

    public override void OnFastForward()
    {
        OnEventEnter();
    }
}
