/*
 * Asks SerialisationManager to update the save data and ends; fast-forward saves as well.
 */
using UnityEngine;

public class UpdateSaveDataStoryEvent : StoryEvent
{
	/// <summary>
	/// Set after the first save, so entering again only ends the event; OnRewind clears it, and it
	/// is saved so a loaded game does not save again.
	/// </summary>
	bool hasSaved;

	public override void OnEventEnter()
	{
		EndEvent();
	}

	public override string description
	{
		get
		{
			return "Save Scene";
		}
	}

	public override void OnFastForward()
	{
		EndEvent();
	}

	void EndEvent()
	{
		if(!hasSaved)
		{
			hasSaved = true;

			// Without a SerialisationManager the save is skipped, but hasSaved is still set to
			// true.
			if (SerialisationManager.instance != null)
			{
				SerialisationManager.instance.UpdateSaveData();
			}
		}
		
		manager.EndCurrentEvent(this);
	}

	public override void OnRewind()
	{
		hasSaved = false;
	}

	public override void DeserialiseTokens(string[] tokens)
	{
		hasSaved = SerialisationUtility.DeserialiseBool(tokens[0]);
	}

	public override string GetSerialisedString()
	{
		return SerialisationUtility.Serialise(hasSaved);
	}
}
