/*
 * Keeps named integer counters, creating each one at zero on its first update or set, and asks
 * AchievementManager to check achievements after every change. It saves the counter count followed
 * by name and value tokens, and loads them back in that order. The static instance is available
 * from Awake until the object is destroyed.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class CounterManager : SerialisationBehaviour
{
    public static CounterManager instance { get; private set; }

    Dictionary<string, CounterUnit> counterDict = new Dictionary<string, CounterUnit>();

    public override bool IsSingleInstance { get { return true; } }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void Clear()
    {
        counterDict.Clear();
    }

    public void UpdateCounter(string counterName)
    {
        UpdateCounter(counterName, 1);
    }
    public void UpdateCounter(string counterName, int amount)
    {
        // An unknown name starts at zero, so a first UpdateCounter("x", 3) leaves x at 3.
        if (!counterDict.ContainsKey(counterName))
        {
            counterDict.Add(counterName, new CounterUnit());
        }
        counterDict[counterName].Update(amount);
        AchievementManager.CheckAndUnlockStatAchievement(this, counterName);
    }

    public void SetCounter(string counterName, int amount)
    {
        if (!counterDict.ContainsKey(counterName))
        {
            counterDict.Add(counterName, new CounterUnit());
        }
        counterDict[counterName].Set(amount);
        AchievementManager.CheckAndUnlockStatAchievement(this, counterName);
    }

    /// <summary>
    /// A missing name reads as 0 without being created.
    /// </summary>
    public int GetCounterAmount(string counterName)
    {
        if (counterDict.ContainsKey(counterName))
        {
            return counterDict[counterName].GetAmount();
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Two counters a = 3 and b = 1 give 2, a, 3, b, 1, joined by serialisationSeparator.
    /// </summary>
    public override void GetSerialisedString(StringBuilder sb)
    {
        sb.Append(counterDict.Count);
        foreach (KeyValuePair<string, CounterUnit> pair in counterDict)
        {
            sb.Append(serialisationSeparator);
            sb.Append(pair.Key);
            sb.Append(serialisationSeparator);
            pair.Value.Serialise(sb);
        }
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        int counterCount = SerialisationUtility.DeserialiseInt(tokens[0]);
        for (int i = 0; i < counterCount; i++)
        {
            // Token 0 is the count, and counter i takes tokens 1 + 2i for the name and 2 + 2i for
            // the value, so counter 1 uses tokens 3 and 4.
            int startIndex = 1 + i * 2;
            string counterName = tokens[startIndex + 0];

            CounterUnit unit = new CounterUnit();
            unit.Deserialise(tokens[startIndex + 1]);

            // Dictionary.Add throws ArgumentException if the name is already present, so loading
            // expects the dictionary not to hold that name.
            counterDict.Add(counterName, unit);
        }
        PrintStats();
    }

    public void PrintStats()
    {
        foreach (KeyValuePair<string, CounterUnit> pair in counterDict)
        {
            Debug.Log(pair.Key + " = " + pair.Value.GetAmount());
        }
    }
}
