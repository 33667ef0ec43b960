/*
 * Keeps named groups of paired lift and place Interactions and switches carry mode and
 * clickability across them. setCurrentGroup must run before liftThing or placeThing, which act
 * only on currentGroup; it turns carry off for every group, then back on for the chosen one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class CarryPointManager : MonoBehaviour {

	[System.Serializable] 
	public class carryGroup
	{
		[System.Serializable]
		public class InteractionPair
		{
			public string pairName;
			public Interaction lift;
			public Interaction place;
		}
		public string groupName;
		public List<InteractionPair> pairs;
		
		public carryGroup() { }
		
		public void setAllState (bool state)
		{
			foreach (var i in pairs){
				i.lift.SetCarry(state);
				i.lift.CheckClickable();
				i.place.SetCarry(state);
				i.place.CheckClickable();
			}
		}

		public void lift ()
		{
			foreach (var i in pairs){
				i.lift.SetClickable(false);
				i.lift.CheckClickable();
				i.place.SetClickable(true);
				i.place.CheckClickable();
			}

		}

		public void Place (string pair){

			// Every lift and place is made unclickable first, so afterwards only the named pair's
			// lift is set clickable.
			foreach (var i in pairs){
				i.lift.SetClickable(false);
				i.lift.CheckClickable();
				i.place.SetClickable(false);
				i.place.CheckClickable();
			}


			// pair must name an existing pair, since FirstOrDefault gives null otherwise.
			var goal = pairs.FirstOrDefault(i => i.pairName == pair);
			goal.lift.SetClickable(true);




		}

		public void enableAllPlace ()
		{
			foreach (var i in pairs){
				i.lift.SetCarry(true);
				i.lift.CheckClickable();
				i.place.SetCarry(false);
				i.place.CheckClickable();
			}





		}

		public void enableAll ()
		{
			foreach (var i in pairs){
				i.lift.SetCarry(true);
				i.lift.CheckClickable();
				i.place.SetCarry(true);
				i.place.CheckClickable();
			}
		}





	}


	public List<carryGroup> carryGroups;
	public carryGroup currentGroup;

	public void liftThing ()
	{
		currentGroup.lift();

	}

	public void placeThing (string pairName)
	{
		currentGroup.Place(pairName);
		// Carry goes off and then on for every group, so after a placement all groups end with
		// carry enabled, not only the current one.
		foreach (var i in carryGroups){
			i.setAllState(false);
		}
		foreach (var i in carryGroups){
			i.setAllState(true);
		}
	}

	public void setAll (bool state)
	{

	}

	public void setCurrentGroup (string group)
	{
		currentGroup = carryGroups.FirstOrDefault(i => i.groupName == group);
		foreach (var i in carryGroups){
			i.setAllState (false);
		}
		currentGroup.setAllState (true);

	}



}
