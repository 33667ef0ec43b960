/*
 * Scrolls the object left at speed times the shared chase speed, and wraps it to the right once it
 * passes -moveThreshold.
 */
using UnityEngine;

namespace ChaseSequence
{
    public class ChaseRepeatingElement : MonoBehaviour
    {
        public float speed = 5;
        public float moveThreshold;

        void Update()
        {
            transform.Translate(Vector3.left * speed * Time.deltaTime * ChaseSpeedController.instance.speed);
            if (transform.position.x < -moveThreshold)
            {
                Vector3 pos = transform.position;
                // The wrap keeps the overshoot: with moveThreshold 10 and x -10.3, the new x is 10
                // + (10 - 10.3) = 9.7.
                pos.x = moveThreshold + (moveThreshold + transform.position.x);
                transform.position = pos;
            }
        }
    }
}
