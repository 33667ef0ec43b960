/*
 * Starts a camera shake driven by shakeCurve. With endImmediadly set, the step ends on its first
 * update while the shake keeps running; otherwise it ends once the elapsed time passes the curve's
 * lastTime(). Fast-forward still starts the shake.
 */
using UnityEngine;

public class ShakeCameraStoryEvent : StoryEvent 
{

	public AnimationCurve shakeCurve;
	private float elapsedTime = 0;
	public bool endImmediadly = true;

	public override string description
	{
		get{return shakeCurve.lastTime() + " seconds";}
	}

	public override void OnEventEnter()
	{
		CameraShake.Shake(shakeCurve);
	}

	public override void OnEventUpdate()
	{
		if (endImmediadly)
		{
			manager.EndCurrentEvent(this);
		}

		elapsedTime += Time.deltaTime;

		if (elapsedTime > this.shakeCurve.lastTime())
		{
			manager.EndCurrentEvent(this);
		}
	}

	public override void OnFastForward()
	{
		CameraShake.Shake(shakeCurve);
		manager.EndCurrentEvent(this);
	}
}
