/*
 * Reacts to TouchManager messages by turning every child's material red on touch start and white
 * on touch end.
 */
using UnityEngine;

public class SwipeExample : MonoBehaviour
{
    public float deltaTouchMultiplier = 10f;

    public void OnTouchStart(OnTapData tapData)
    {
        foreach (Transform t in transform)
        {
            t.GetComponent<Renderer>().material.color = Color.red;

        }
    }

    public void OnTouchEnd(OnTapData tapData)
    {
        foreach (Transform t in transform)
        {
            t.GetComponent<Renderer>().material.color = Color.white;

        }
    }
    public void OnSwipe(OnSwipeData swipeData)
    {
        // Moves by each frame's swipe change in world space, so a change of 0.1 units with the
        // default multiplier of 10 moves 1 unit.
        transform.Translate(swipeData.touchSwipeChange * deltaTouchMultiplier, Space.World);
    }
}
