/*
 * Holds one drag sample sent with OnSwipe: the start point, the current point and the change since
 * the previous frame, all in world space.
 */
using UnityEngine;

public class OnSwipeData
{
    public Vector3 touchStartPos;
    public Vector3 touchCurrentPos;
    public Vector3 touchSwipeChange;

    public OnSwipeData(Vector3 touchStartPos, Vector3 touchCurrentPos, Vector3 touchSwipeChange)
    {
        this.touchStartPos = touchStartPos;
        this.touchCurrentPos = touchCurrentPos;
        this.touchSwipeChange = touchSwipeChange;
    }
}
