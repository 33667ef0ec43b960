using UnityEngine;

namespace ChaseSequence
{
    /// <summary>
    /// Moves a chase runner between lanes, one lane per Move, gliding to the lane's y over moveTime.
    /// </summary>
    public class ChaseCharacterMover : MonoBehaviour
    {
        /// <summary>
        /// Lane y positions from the top of the screen down, so -1 moves up and +1 moves down.
        /// </summary>
        public float[] laneYPositions = new float[] { 1f, 0f, -1f };
        public int currentLane = 1;
        public float moveTime = 0.15f;

        /// <summary>
        /// False freezes the player's swipes; forced moves (obstacle shoves) still apply.
        /// </summary>
        public bool canMove = true;

        public void Move(int direction, bool forced)
        {
            if (!canMove && !forced)
            {
                return;
            }

            int lane = Mathf.Clamp(currentLane + direction, 0, laneYPositions.Length - 1);
            if (lane == currentLane)
            {
                return;
            }

            currentLane = lane;
            // A new move replaces a glide still running, starting from where the runner is now.
            StopAllCoroutines();
            StartCoroutine(pTween.To(moveTime, transform.position.y, laneYPositions[lane], (y) =>
            {
                Vector3 pos = transform.position;
                pos.y = y;
                transform.position = pos;
            }));
        }
    }
}
