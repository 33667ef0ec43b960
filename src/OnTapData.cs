/*
 * Wraps the single world position sent with tap, end and hold messages.
 */
using UnityEngine;

public class OnTapData 
{
    public Vector3 worldPosition { get; private set; }

    public OnTapData(Vector3 worldPosition)
    {
        this.worldPosition = worldPosition;
    }
}
