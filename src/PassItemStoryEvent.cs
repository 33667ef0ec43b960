/*
 * Moves itemKey from one named character to another through InventoryManager. On entry, if
 * fromCharacter owns the item, it is removed, added again under toCharacter, and the step ends.
 */
using UnityEngine;


public class PassItemStoryEvent : StoryEvent
{
    public string itemKey;
    public CharacterNames.NamedCharacter fromCharacter;
    public CharacterNames.NamedCharacter toCharacter;
    public PassItemStoryEvent()
    {

    }

    public override string description
    {
        get
        {
            return (itemKey + " from " + fromCharacter + " to " + toCharacter);
        }
    }
    public override void OnEventEnter()
    {
        //Push Via Item Manager
        if (InventoryManager.instance.IsItemOwnedByCharacter(itemKey
                                                                , CharacterNames.GetNameStringForCharacter(fromCharacter)))
        {
            // If fromCharacter does not hold the item, the step neither moves it nor ends, and
            // fast-forward repeats the same check.
            InventoryManager.instance.RemoveItemByName(itemKey);
            InventoryManager.instance.AddItemByName(itemKey
                                                            , CharacterNames.GetNameStringForCharacter(toCharacter)
                                                            , true);
            manager.EndCurrentEvent(this);
        }
    }

    public override void OnFastForward()
    {
        OnEventEnter();
    }
}
