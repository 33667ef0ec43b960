using UnityEngine;

/// <summary>
/// On "Main Camera": moves the camera to a point over a time, easing in and out. It moves the
/// camera by the change of each frame, so a CameraShake offset on top is kept.
/// </summary>
public class CameraPanner : MonoBehaviour
{
	public bool isPanning;

	Vector3 startPosition, targetPosition;
	float duration, elapsed;

	public void SetTargetPoint( Vector2 point, float time )
	{
		startPosition = transform.position;
		targetPosition = new Vector3( point.x, point.y, startPosition.z );
		duration = time;
		elapsed = 0;
		isPanning = true;
	}

	void Update()
	{
		if ( !isPanning )
		{
			return;
		}

		float before = Progress();
		elapsed += Time.deltaTime;
		float after = Progress();
		transform.position += ( targetPosition - startPosition ) * ( after - before );

		if ( elapsed >= duration )
		{
			isPanning = false;
		}
	}

	float Progress()
	{
		float t = duration > 0 ? Mathf.Clamp01( elapsed / duration ) : 1;
		return t * t * ( 3 - 2 * t );
	}
}
