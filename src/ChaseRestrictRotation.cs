using UnityEngine;

public class ChaseRestrictRotation : MonoBehaviour 
{
    public float angle = 5;

    Transform cachedTransform;

	void Start () 
	{
        cachedTransform = transform;
	}
	
	void Update () 
	{
        // Euler z reads as 0..360, so a tilt just below zero reads near 360 and is made negative
        // before the clamp.
        Vector3 angles = cachedTransform.eulerAngles;
        angles.z = Mathf.Clamp(angles.z > 180 ? angles.z - 360 : angles.z, -angle, angle);
        cachedTransform.eulerAngles = angles;
	}
}
