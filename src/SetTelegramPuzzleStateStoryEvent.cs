/*
 * Enables or disables a switchboard puzzle, sets whether telegram cables can be grabbed, or does
 * both, as chosen by affectors, then ends the step.
 */
using UnityEngine;

public class SetTelegramPuzzleStateStoryEvent : StoryEvent 
{
		public enum Affectors{
				Puzzle,
				Cable,
				Both
		}
		public SwitchboardPuzzle puzzle;
		
		public Affectors affectors;
		public telegramCable[] cables;
		/// <summary>
		/// Applied to cables independently of state, so one step can enable the puzzle while
		/// leaving the cables ungrabbable.
		/// </summary>
		public bool cableDragState;
		
		public bool state = true;
		
		
		public override string description{
				get{return (state ? "enable " : "disable ") + puzzle.name;}
		}
		
		public override void OnEventEnter()
		{
				Debug.Log ("setting switchboard");
				if(affectors == Affectors.Both || affectors == Affectors.Puzzle){
					puzzle.SetEnabled(state);
				}
				if(affectors == Affectors.Both || affectors == Affectors.Cable){
					// A null cables array is skipped, but each entry inside it must be assigned.
					if(cables != null){
						foreach(telegramCable cable in cables){
							cable.canBeGrabbed = cableDragState;
						}
					}
				}

				manager.EndCurrentEvent(this);
		}
		
		public override void OnFastForward()
		{
				this.OnEventEnter();
		}
}
