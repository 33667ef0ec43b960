/*
 * Coroutine tweens that call a callback each frame with a value interpolated from a start value to
 * an end value over a duration, then once more with the exact end value. To uses scaled game time
 * and RealtimeTo uses unscaled time. The two-argument To goes from 0 to 1. The returned enumerator
 * has to be run by a coroutine runner.
 */
using UnityEngine;
using System.Collections;

public class pTween
{
	public static IEnumerator To( float duration, float startValue, float endValue, System.Action<float> callback )
	{                             
		float start     = Time.time;
		float end       = start + duration;
        // The fraction (t - start) / duration is computed as t * inv - start * inv. For start 10,
        // duration 2 and t 11, that is 5.5 - 5 = 0.5.
        float durationInv = 1 / duration;
        float startMulDurationInv = start / duration;

        // With a duration of 0, t equals end in the first frame, so only the final endValue call
        // happens.
        for (float t = Time.time; t < end; t = Time.time)
        {	
            callback.Invoke(Mathf.Lerp(startValue, endValue, t * durationInv - startMulDurationInv));
			yield return 0;
		} 

		// The last looped frame has a fraction below 1, so this call delivers the exact end value.
		callback.Invoke( endValue );
	}

    //not affected by time scale
    public static IEnumerator RealtimeTo(float duration, float startValue, float endValue, System.Action<float> callback)
    {
        // Real time keeps running when timeScale is 0, so this tween still progresses while the
        // game is paused.
        float start = Time.realtimeSinceStartup;
        float end = start + duration;
        float durationInv = 1 / duration;
        float startMulDurationInv = start / duration;

        for (float t = Time.realtimeSinceStartup; t < end; t = Time.realtimeSinceStartup)
        {
            callback.Invoke(Mathf.Lerp(startValue, endValue, t * durationInv - startMulDurationInv));
            yield return 0;
        }

        callback.Invoke(endValue);
    }

    public static IEnumerator To(float duration, System.Action<float> callback)
    {
        return To(duration, 0, 1, callback);
    }
}
