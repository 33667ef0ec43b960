/*
 * Sets the object's z to its y every frame, with no visibility or scale handling, so depth follows
 * vertical position.
 */
using UnityEngine;

public class CharacterPerspectivePositioner : MonoBehaviour {
    private Transform cachedTransform;
    
    // Use this for initialization
    void Start () {
        cachedTransform = transform;
    }
    
    void Update () {
        Vector3 newZ = cachedTransform.position;
        newZ.z = newZ.y;
        cachedTransform.position = newZ;
    }
}
