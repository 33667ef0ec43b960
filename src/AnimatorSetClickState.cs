/*
 * Changes an Interaction's state over three calls made in order: InteractionFind picks the target
 * by object name, InteractionAffect sets the flag from 0 or 1, and InteractionClickType applies it
 * for "Clickable" or "Active", rechecks clickability and clears the target, so each change needs a
 * new find.
 */
using UnityEngine;

public class AnimatorSetClickState : MonoBehaviour 
{
	[System.Serializable]
	public class InteractionToAffect
	{
		public Interaction[] interaction;
		
		public ClickState clickState;
		public enum ClickState {Clickable,Activated,Puzzle,Carry}
	}
	private string currentClickState;
	private Interaction currentInteraction;
	private bool currentBool;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void InteractionFind (string interaction)
	{
		currentInteraction = GameObject.Find (interaction).GetComponent<Interaction>();
	}

	public void InteractionAffect (int state)
	{
		// Other numbers keep the previous flag, which starts as false.
		if (state == 0){
			currentBool = false;
		}
		if (state == 1){
			currentBool = true;
		}
	}

	public void InteractionClickType (string type){
		if (type == "Clickable"){
			currentInteraction.SetClickable(currentBool);
		}
		if (type == "Active"){
			currentInteraction.SetActive(currentBool);		
		}
		currentInteraction.CheckClickable();
		Debug.Log (currentInteraction.transform.name + " is now " + currentBool);
		currentInteraction = null;
		currentClickState = null;
	}
}
