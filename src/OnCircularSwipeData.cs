/*
 * Carries a circular swipe event: its direction and a speed, which TouchManager sets to the length
 * of the last frame's touch movement.
 */
using UnityEngine;

public class OnCircularSwipeData
{
    public enum SwipeDirection
    {
        clockwise = 0,
        counterClockwise = 1,
    }
    public SwipeDirection direction;
    public float swipeSpeed;
    public OnCircularSwipeData(float swipeSpeed, SwipeDirection direction)
    {
        this.swipeSpeed = swipeSpeed;
        this.direction = direction;
    }
}
