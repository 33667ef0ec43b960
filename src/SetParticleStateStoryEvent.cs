/*
 * Turns the listed particle state handlers on or off and ends the step at once; fast-forward does
 * the same.
 */
using UnityEngine;

public class SetParticleStateStoryEvent : StoryEvent
{
	public ParticleStateHandler[] EnableParticleSystems;
	public ParticleStateHandler[] DisableParticleSystems;


	public override string description{
		// Two enabled and one disabled reads enable 2 & disable 1 particles.
		get{return "enable " + EnableParticleSystems.Length + " & disable " + DisableParticleSystems.Length+" particles";}
	}

	public override void OnEventEnter()
	{
		// An empty array skips its loop; the disable list runs second, so a handler in both lists
		// ends disabled.
		if (EnableParticleSystems.Length > 0) {
			foreach (ParticleStateHandler particleStateHandler in EnableParticleSystems) {
				particleStateHandler.SetState(true);
			}
		}

		if (DisableParticleSystems.Length > 0) {
			foreach (ParticleStateHandler particleStateHandler in DisableParticleSystems) {
				particleStateHandler.SetState(false);
			}
		}

		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		this.OnEventEnter();
	}
}
