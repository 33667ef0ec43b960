using UnityEngine;
using ChaseSequence;

/// <summary>
/// Follows one finger from where it touched; a vertical move over threshold times the screen height
/// moves one lane.
/// </summary>
public class ChaseTouchWall : MonoBehaviour 
{
    public ChaseCharacterMover mover;
    public float threshold = 0.05f;
    float touchStartY;
    int fingerId = -1;

	void Update ()
	{
        // Only the first touch starts tracking, and only if no finger is tracked and no swipe waits
        // for its fingers to lift (-2).
        if (Input.touchCount > 0 && fingerId == -1)
        {
            Touch t = Input.GetTouch(0);
            fingerId = t.fingerId;
            touchStartY = t.position.y;
            
        }
        if (Input.touchCount == 0)
        {
            fingerId = -1;
        }
        if (fingerId >= 0)
        {
            foreach (Touch t in Input.touches)
            {
                if (t.fingerId == fingerId)
                {
                    // Upward swipe moves -1 and downward moves 1; tracking stops until every finger
                    // lifts, so one swipe gives one move.
                    float diff = t.position.y - touchStartY;
                    if (diff > Screen.height * threshold)
                    {
                        fingerId = -2;
                        mover.Move(-1, false);
                    }
                    else if (-diff > Screen.height * threshold)
                    {
                        fingerId = -2;
                        mover.Move(1, false);
                    }
                }
            }
        }
	}
}
