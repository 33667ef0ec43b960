/*
 * Copies the object's y position into z so that depth follows height: y -2 gives z -2.
 */
using UnityEngine;

namespace ChaseSequence
{
    public class ZOrdering : MonoBehaviour
    {
        Transform cachedTransform;
        void Start()
        {
            cachedTransform = transform;
        }

        void Update()
        {
            Vector3 pos = cachedTransform.position;

            // Skips the write when z already matches y.
            if (!Mathf.Approximately(pos.z, pos.y))
            {
                pos.z = pos.y;
                cachedTransform.position = pos;
            }

        }
    }
}
