/*
 * Applies a skin to a character and ends the step at once. EndEvent tries the CharacterSkinState
 * below the character first and falls back to a CharacterSkeletonState; with neither, no skin
 * changes but the step still ends.
 */
using UnityEngine;

public class SetSkinStoryEvent : StoryEvent
{
	public Character character;
	private CharacterSkinState characterSkinState;
	public string skin;

	public override string description {  get { return character.name + " " + skin;}}
	public override void OnEventEnter ()
	{
			// The name checks only pick the log message; every character takes the same path into
			// EndEvent, and fast-forward skips the logging.
			if (character.name == "Bertram") {
					Debug.Log ("Bertram skin");
			} else if (character.name == "Gavin") {
					Debug.Log ("Gavin skin");
			} else {
					Debug.Log ("Other character skin - " + character.name);
			}
			EndEvent ();
	}

	public override void OnFastForward ()
	{
		EndEvent();
	}

	void EndEvent()
	{
			characterSkinState = character.GetComponentInChildren<CharacterSkinState>();
			if (characterSkinState != null) {
					characterSkinState.UpdateSkin(skin);
			}
			else {
					CharacterSkeletonState characterSkeletonState = character.GetComponentInChildren<CharacterSkeletonState>();
					if(characterSkeletonState != null){
							characterSkeletonState.UpdateSkin(skin);
					}
			}
			manager.EndCurrentEvent(this);
	}
}
