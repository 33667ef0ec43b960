using UnityEngine;

/// <summary>
/// Shakes the main camera: for the curve's duration the camera is offset in a random direction by
/// the curve's value (world units) at that time, then put back.
/// </summary>
public class CameraShake : MonoBehaviour
{
	AnimationCurve curve;
	float time;
	Vector3 offset;

	public static void Shake( AnimationCurve shakeCurve )
	{
		Camera cam = Camera.main;
		if ( cam == null )
		{
			return;
		}

		CameraShake shake = cam.GetComponent<CameraShake>();
		if ( shake == null )
		{
			shake = cam.gameObject.AddComponent<CameraShake>();
		}
		shake.curve = shakeCurve;
		shake.time = 0;
	}

	void LateUpdate()
	{
		if ( curve == null )
		{
			return;
		}

		time += Time.deltaTime;
		Vector3 newOffset = Vector3.zero;
		if ( time < curve.lastTime() )
		{
			float strength = curve.Evaluate( time );
			newOffset = new Vector3( Random.Range( -1f, 1f ), Random.Range( -1f, 1f ), 0 ) * strength;
		}
		else
		{
			curve = null;
		}

		transform.position += newOffset - offset;
		offset = newOffset;
	}
}
