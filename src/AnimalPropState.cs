/*
 * Base class for the animal states. Each state must sit on a child of the animal object. That
 * object has a child named "Sprite" carrying a SpriteAnimator, and it carries CharacterHeading and
 * CharacterPerspectiveHandler components.
 */
using UnityEngine;

public abstract class AnimalPropState : MonoBehaviour
{
	protected SpriteAnimator spriteAnimator;
	protected CharacterHeading characterHeading;
	protected CharacterPerspectiveHandler perspectiveHandler;
	protected Transform spriteTransform;
	protected Transform animalTransform;

	public abstract void OnStateEnter();
	public abstract void OnStateExit();

	/// <summary>
	/// Subclasses that override Awake must call this to fill the shared references.
	/// </summary>
	protected virtual void Awake()
	{
		animalTransform = transform.parent;
		spriteTransform = animalTransform.Find( "Sprite" );
		spriteAnimator = spriteTransform.GetComponent<SpriteAnimator>();
		characterHeading = animalTransform.GetComponent<CharacterHeading>();
		perspectiveHandler = animalTransform.GetComponent<CharacterPerspectiveHandler>();
	}

	public virtual bool StateIsActive
	{
		// By default a state is always active, so it only wins when no later state in the
		// controller's list is active.
		get { return true; }
	}
}
