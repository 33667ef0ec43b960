/*
 * An animal state that is triggered when a collider with a listed tag enters its box trigger. It
 * then faces away from that collider, plays a clip and sound, and moves the animal up and sideways
 * along a curve. Once the move is done, it destroys its own GameObject. Awake randomises the
 * trigger size and keeps the collider off until one frame after Start.
 */
using UnityEngine;
using System.Collections;

public class AnimalPropStartledState : AnimalPropState
{
	#region Private Fields

	public AnimationClip clipToPlay;
	public float animationClipLength;
	public SoundSource startledSound;
	public AnimationCurve interpolationCurve;
	public float minTriggerScale = 0.8f;
	public bool loopAnimation = true;
	public float fleeHeight = 25;
	public float fleeMinHorzontalOffset = 2f;
	public float fleeMaxHorzontalOffset = 2;
	/// <summary>
	/// This flag is the only thing that makes StateIsActive true. It is set once, in
	/// OnTriggerEnter.
	/// </summary>
	bool hasBeenStartled = false;

	//Tartget Tags
	public string[] tagsToTriggerOn = new string[] { "FootCollider" };

	#endregion
	void Awake()
	{
		// Turns the collider off before anything else so no trigger can fire while the box is
		// resized. Start turns it back on one frame later.
		GetComponent<Collider>().enabled = false;
		base.Awake();
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		Vector3 size = boxCollider.size;
		// Shrinks each of x and y by a random factor between minTriggerScale and 1. For example, a
		// size.x of 2 with a minimum of 0.8 becomes a value from 1.6 to 2.
		size.x = Random.Range( size.x * minTriggerScale, size.x );
		size.y = Random.Range( size.y * minTriggerScale, size.y );
		boxCollider.size = size;
	}

	IEnumerator Start()
	{
		yield return 0;
		GetComponent<Collider>().enabled = true;
	}

	void OnTriggerEnter( Collider other )
	{
		foreach ( string tag in tagsToTriggerOn )
		{
			// The parent check ignores colliders that belong to the same animal object as this
			// state.
			if ( other.CompareTag( tag ) && other.transform.parent != transform.parent )
			{
				// This vector points from the other collider towards this prop, so the heading set
				// from it points away from the intruder.
				Vector2 awayFromColliderVector = transform.GetPosition2D() - other.transform.GetPosition2D();
				characterHeading.SetHeading( awayFromColliderVector.GetHeading() );
				//Point towards 
				if ( characterHeading.horizontalHeading == CharacterHeading.HorizontalHeading.Right )
				{
					Vector3 scale = spriteTransform.localScale;
					scale.x = -Mathf.Abs( scale.x );
					spriteTransform.localScale = scale;
				}
				else
				{
					Vector3 scale = spriteTransform.localScale;
					scale.x = Mathf.Abs( scale.x );
					spriteTransform.localScale = scale;
				}

				//Trigger this state
				hasBeenStartled = true;

				//Prevent retriggering
				GetComponent<Collider>().enabled = false;
			}
		}
	}

	public override bool StateIsActive
	{
		get
		{
			return hasBeenStartled;
		}
	}

	public override void OnStateEnter()
	{
		spriteAnimator.Play( clipToPlay.name, animationClipLength, loopAnimation, 0f );
		startledSound.PlaySound();
		StartCoroutine( Move() );
	}

	public override void OnStateExit()
	{
		// Don't need to do anything here
	}

	/// <summary>
	/// Turns off the perspective handler while the move runs. It then moves the parent animal
	/// transform, not this object, and destroys only this state's GameObject at the end.
	/// </summary>
	IEnumerator Move()
	{
		perspectiveHandler.enabled = false;
		Vector3 startPoint = transform.position;
		Vector3 endPoint = startPoint;
		Vector3 horizontalDirection = characterHeading.horizontalHeading ==
			CharacterHeading.HorizontalHeading.Right ? Vector3.right : Vector3.left;
		endPoint += ( Vector3.up * fleeHeight ) +
			( horizontalDirection * Random.Range( fleeMinHorzontalOffset, fleeMaxHorzontalOffset ) );
		// Caps the flight distance at fleeHeight. With fleeHeight 25 and an offset of 2, the raw
		// vector (2, 25) has length about 25.08, so it is scaled down to length 25.
		endPoint = startPoint + Vector3.ClampMagnitude( endPoint - startPoint, fleeHeight );
		// The curve's value at each t reported by the tween is used as the lerp factor between the
		// start and end points.
		yield return StartCoroutine( pTween.To( interpolationCurve.lastTime(), 0, interpolationCurve.lastTime(), ( t ) =>
		{
			float interpolation = interpolationCurve.Evaluate( t );
			animalTransform.position = Vector3.Lerp( startPoint, endPoint, interpolation );
		} ) );
		Destroy( gameObject );
	}

	#region Debug
	void OnDrawGizmosSelected()
	{
		//Draw min max offsets of the flee direction
		Gizmos.DrawLine( transform.position, transform.position + transform.up * fleeHeight + transform.right * fleeMaxHorzontalOffset );
		Gizmos.DrawLine( transform.position, transform.position + transform.up * fleeHeight + transform.right * fleeMinHorzontalOffset );
	}
	#endregion
}
