using UnityEngine;

//pretty specific interaction that gives one item to player and takes another from player, eg: character will give an envelope to the player, but asks for a pen back
public class GiveTakeItemInteraction : Interaction
{
	/// <summary>
	/// True means the player begins holding the Take item, false means the Give item.
	/// </summary>
	public bool PlayerStartsWithItem; //whether the player should start with the item Take (true) or the item Give (false)

	public Character character;								//character
	public string Item;											//item you want to give/take
	public SpriteRenderer[] GiveSprites, TakeSprites;			//sprite renderers for the giving/taking animation
	public Animation GiveAnimation, TakeAnimation;				//animations for the player taking/giving items - second is not necessarily need if it's not needed

	/// <summary>
	/// Both transfer methods are empty, so calling either changes neither the inventory nor the
	/// sprites.
	/// </summary>
	public void TakeItemFromPlayer ()
	{
	}

	public void GiveItemToPlayer()
	{
	}
}
