/*
 * Adds itemKey to the inventory of the character named by
 * CharacterManager.instance.interactiveCharacterName and ends; fast-forward does the same.
 */
using UnityEngine;

public class GiveItemStoryEvent : StoryEvent
{
	public string itemKey = string.Empty;

	public override string description
	{
		get
		{
			if (string.IsNullOrEmpty(itemKey))
			{
				return "not assigned";
			}
			return itemKey;
		}
	}

	public override void OnEventEnter()
	{
		InventoryManager.instance.AddItemByName(itemKey, CharacterManager.instance.interactiveCharacterName, true);
        manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
        OnEventEnter();
	}
}
