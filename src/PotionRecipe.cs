using System;
using System.Collections.Generic;

/// <summary>
/// A recipe: the exact ingredient amounts and catalyst state that brew it, and the token it gives.
/// </summary>
[Serializable]
public class PotionRecipe
{
    public string potionToken;
    public List<PotionIngredient> ingredientList = new List<PotionIngredient>();
    public bool catalyst;
}
