using UnityEngine;

/// <summary>
/// On "Main Camera": changes the orthographic size to a target over a time (a higher size shows
/// more of the scene).
/// </summary>
public class CameraZoomer : MonoBehaviour
{
	public bool isZooming;

	Camera cam;
	float startSize, targetSize;
	float duration, elapsed;

	void Awake()
	{
		cam = GetComponent<Camera>();
	}

	public void SetTargetPoint( float zoom, float time )
	{
		startSize = cam.orthographicSize;
		targetSize = zoom;
		duration = time;
		elapsed = 0;
		isZooming = true;
	}

	void Update()
	{
		if ( !isZooming )
		{
			return;
		}

		elapsed += Time.deltaTime;
		float t = duration > 0 ? Mathf.Clamp01( elapsed / duration ) : 1;
		cam.orthographicSize = Mathf.Lerp( startSize, targetSize, t * t * ( 3 - 2 * t ) );

		if ( t >= 1 )
		{
			isZooming = false;
		}
	}
}
