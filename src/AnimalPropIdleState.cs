/*
 * An animal state that plays a clip and randomly mirrors the sprite each time it is entered.
 */
using UnityEngine;

public class AnimalPropIdleState : AnimalPropState
{
	#region Private Fields

	public AnimationClip clipToTrigger;
	public float animationLength;

	#endregion

	public override void OnStateEnter()
	{
		// The fourth argument is a random value in [0, animationLength).
		spriteAnimator.Play( clipToTrigger.name, animationLength, true, Random.Range( 0.0f, animationLength ) );

		Vector3 scale = spriteTransform.localScale;

		// Negates the current x scale half the time, so the sprite flips relative to its current
		// facing rather than being set to one side.
		if ( Random.Range( 0, 2 ) == 0 ) { scale.x = -scale.x; }
		spriteTransform.localScale = scale;
	}

	public override void OnStateExit()
	{
		// Don't need to do anything here
	}
}
