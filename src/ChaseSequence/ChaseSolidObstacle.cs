/*
 * When an object with the configured tag enters this trigger, pushes that object's
 * ChaseCharacterMover by moveDirection. It then reports dodgeChange as a failed dodge, which
 * ChaseProgressManager scales and may ignore during its cooldown.
 */
using UnityEngine;

namespace ChaseSequence
{
    public class ChaseSolidObstacle : MonoBehaviour
    {
        public string tagToTriggerOn = "Bertram";
        public int dodgeChange = 10;
        public int moveDirection = 1;

        public void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag(tagToTriggerOn))
            {
                other.GetComponent<ChaseCharacterMover>().Move(moveDirection, true);
                ChaseProgressManager.instance.DodgeFailed(dodgeChange);
            }
        }
    }
}
