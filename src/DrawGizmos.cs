/*
 * Draws a wire sphere or cube at the object's position in the Scene view, in the chosen colour. It
 * draws while the object is selected, and at all times when alwaysShow is set.
 */
using UnityEngine;

public class DrawGizmos : MonoBehaviour
{
	public enum GizmoType{
		sphere, cube
	}
	public bool alwaysShow;
	public GizmoType gizmoType;
	[Range(0,10)]
	public float scale;

	public Color colour = new Color(1,0,0,1);

    // Use this for initialization
	void Start ()
    {
    }
    // Update is called once per frame
	void Update ()
    {
    }

	void OnDrawGizmosSelected()
	{
		if(gizmoType == GizmoType.cube){
			Gizmos.color = colour;
			// Scale is the cube's full edge length here but the sphere's radius below, so a sphere
			// at the same scale looks twice as wide.
			Gizmos.DrawWireCube(this.transform.position, new Vector3(scale,scale,scale));
		}
		if(gizmoType == GizmoType.sphere){
			Gizmos.color = colour;
			Gizmos.DrawWireSphere(this.transform.position, scale);
		}
	}

	void OnDrawGizmos()
	{
		if(alwaysShow){
			if(gizmoType == GizmoType.cube){
				Gizmos.color = colour;
				Gizmos.DrawWireCube(this.transform.position, new Vector3(scale,scale,scale));
			}
			if(gizmoType == GizmoType.sphere){
				Gizmos.color = colour;
				Gizmos.DrawWireSphere(this.transform.position, scale);
			}
		}
	}
}
