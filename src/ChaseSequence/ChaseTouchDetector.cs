/*
 * Holds a ChaseCharacterMover reference, and its Update does nothing.
 */
using UnityEngine;

namespace ChaseSequence
{
    public class ChaseTouchDetector : MonoBehaviour
    {
        public ChaseCharacterMover mover;
        void Update()
        {
        }
    }
}
