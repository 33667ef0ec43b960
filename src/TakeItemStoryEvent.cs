/*
 * Removes itemName from the inventory and ends; fast-forward does nothing, so a skipped step
 * leaves the item in place.
 */
using UnityEngine;

public class TakeItemStoryEvent : StoryEvent
{
	public string itemName;

	public override string description
	{
		get
		{
			return itemName;
		}
	}

	public override void OnEventEnter()
	{
		InventoryManager.instance.RemoveItemByName(itemName);
        manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
	}
}
