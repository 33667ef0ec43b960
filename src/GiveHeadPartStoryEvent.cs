/*
 * Gives a body part to the dead-head inventory panel, opening the panel first, unless the panel
 * already holds that part.
 */
using UnityEngine;
using System;

[Serializable]
public class SpriteToSwap
{
	public SpriteRenderer spriteToChange;
	public Sprite newSprite;
}

public class GiveHeadPartStoryEvent : StoryEvent
{
	public int bodyPartIndex;

	public override string description
	{
		get
		{
			return bodyPartIndex.ToString();
		}
	}

	public override void OnEventEnter()
	{
		if (!InventoryGUIDeadHeadPanel.instance.HasBodyPart(bodyPartIndex))
		{
			InventoryGUIDeadHeadPanel.instance.Open();
			InventoryGUIDeadHeadPanel.instance.GiveBodyPart(bodyPartIndex);
		}
		manager.EndCurrentEvent(this);
		
	}

	/// <summary>
	/// Does nothing, so a fast-forwarded chain does not hand over the part.
	/// </summary>
	public override void OnFastForward()
	{
	}
}
