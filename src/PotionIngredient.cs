using System;
using UnityEngine;

/// <summary>
/// One ingredient slot: a colour at a heat, the colour it shows, and how many units are in it.
/// A struct, so PotionManager's unassigned burner fields read as cold.
/// </summary>
[Serializable]
public struct PotionIngredient
{
    public EPotionColour potionColour;
    public bool hot;
    public Color displayColour;
    public int amount;

    public PotionIngredient(EPotionColour potionColour, bool hot, Color displayColour, int amount)
    {
        this.potionColour = potionColour;
        this.hot = hot;
        this.displayColour = displayColour;
        this.amount = amount;
    }
}
