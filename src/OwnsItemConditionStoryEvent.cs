/*
 * Polls InventoryManager on each update and ends once itemName is owned, either by the chosen
 * character (turned into its name string) or, with ownedByAnyone, by anyone. Fast-forward first
 * makes the condition true by adding the item to owningCharacter, even when ownedByAnyone is set,
 * and then ends.
 */
using UnityEngine;

public class OwnsItemConditionStoryEvent : StoryEvent
{
    public string itemName = string.Empty;

    /// <summary>
    /// The update check ignores this when ownedByAnyone is true, but fast-forward still uses it.
    /// </summary>
    public CharacterNames.NamedCharacter owningCharacter;

    public bool ownedByAnyone = false;

    public OwnsItemConditionStoryEvent()
    {

    }

    public override string description
    {
        get
        {
            if (string.IsNullOrEmpty(itemName))
                return "Not Assigned";

            if (ownedByAnyone)
                return itemName + " owned by anyone";
            else
                return itemName + " owned by " + CharacterNames.GetNameStringForCharacter(owningCharacter);
        }
    }

    public override bool hasExitCondition
    {
        get
        {
            return true;
        }
    }

    public override void OnEventEnter()
    {
        
    }

    public override void OnEventUpdate()
    {
        // Polled every update; an empty itemName never reaches the Not Assigned text here, it is
        // just passed to the inventory check. With ownedByAnyone any holder counts.
        if (ownedByAnyone ? InventoryManager.instance.IsItemOwnedByAnyone(itemName)
            : InventoryManager.instance.IsItemOwnedByCharacter(itemName, CharacterNames.GetNameStringForCharacter(owningCharacter)))
        {
            manager.EndCurrentEvent(this);
        }
    }

    public override void OnFastForward()
    {
        // The item goes to owningCharacter whatever ownedByAnyone is set to.
        InventoryManager.instance.AddItemByName(itemName, CharacterNames.GetNameStringForCharacter(owningCharacter), true);

        manager.EndCurrentEvent(this);
    }
}
