using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An item asset. nameLocalisationKey is also its identity: InventoryManager finds items by it.
/// </summary>
public class InventoryItem : ScriptableObject
{
    public string nameLocalisationKey;
    /// <summary>
    /// Replies when the item is used where no mapping handles it; the Gavin list wins while Gavin
    /// is the active character.
    /// </summary>
    public List<Dialogue> defaultUseDialogue = new List<Dialogue>();
    public List<Dialogue> defaultGavinUseDialogue = new List<Dialogue>();
}
