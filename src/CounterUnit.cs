/*
 * A single integer counter that can be added to or overwritten, and saved and restored as one
 * token.
 */
using UnityEngine;
using System.Text;

public class CounterUnit
{
    int amount;

    public void Update(int updateAmount)
    {
        // A negative amount lowers the counter, and in C#'s default unchecked context an overflow
        // wraps.
        amount += updateAmount;
    }

    public void Set(int updateAmount)
    {
        amount = updateAmount;
    }

    public int GetAmount()
    {
        return amount;
    }

    public void Serialise(StringBuilder sb)
    {
        sb.Append(amount);
    }
    public void Deserialise(string data)
    {
        amount = SerialisationUtility.DeserialiseInt(data);
    }
}
