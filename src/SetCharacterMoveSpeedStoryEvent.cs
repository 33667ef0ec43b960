/*
 * Sets a character mover's walk speed, switches its FootstepContainer on or off to match
 * footSteps, and ends the step at once; fast-forward runs the same path.
 */
using UnityEngine;

public class SetCharacterMoveSpeedStoryEvent : StoryEvent {

	public CharacterMover character;
	public int speed;
	public bool footSteps = false;

	FootstepContainer footstepContainer;

	public override string description{
		get{return character.transform.name + " movement speed to " + speed;}
	}

	public override void OnEventEnter(){
		character.walkSpeed = speed;

		// Looked up on every run, so the character needs a FootstepContainer somewhere below it.
		footstepContainer = character.GetComponentInChildren<FootstepContainer>();

		// footSteps decides whether the footsteps end up on or off.
		if(footstepContainer.enabled == true && !footSteps){
			footstepContainer.enabled = false;
		}

		if(footstepContainer.enabled == false && footSteps){
			footstepContainer.enabled = true;
		}

		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward(){
		this.OnEventEnter();
	}
}
