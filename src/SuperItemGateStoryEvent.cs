using UnityEngine;

/// <summary>
/// Story step that ends once owningCharacter owns every haveItems entry and none of the
/// notHaveItems.
/// </summary>
public class SuperItemGateStoryEvent : StoryEvent
{
    public CharacterNames.NamedCharacter owningCharacter;

    public bool ownedByAnyone = false;

    public string[] haveItems;

    public string[] notHaveItems;

    int haveItemAmount;
    bool allHaveTokens;
    int notHaveItemAmount;
    bool allHaveNotTokens;
    int tokenAmount;

    public SuperItemGateStoryEvent()
    {

    }

    public override bool hasExitCondition
    {
        get
        {
            return true;
        }
    }

    public override string description
    {
        get
        {
            // Counts reflect the last checkItems call; both are reset to zero once the gate
            // passes.
            return "Have " + haveItemAmount + "/" + haveItems.Length + ", NotHave " + notHaveItemAmount + "/" + notHaveItems.Length;
        }
    }

    public override void OnEventEnter()
    {
        // Removing first keeps the handler from being registered twice when the step is entered
        // again.
        InventoryManager.instance.checkItemsUpdate -= checkItems;

        InventoryManager.instance.checkItemsUpdate += checkItems;

        // Checked immediately so a gate that is already satisfied ends without waiting for an
        // inventory change; ending unsubscribes the handler added above.
        checkItems();
    }

    public override void OnRewind()
    {
        haveItemAmount = 0;
        notHaveItemAmount = 0;
        allHaveTokens = false;
        allHaveNotTokens = false;
    }

    public override void OnEventUpdate()
    {
       
    }

    /// <summary>
    /// Recounts from scratch each call. Example: haveItems of 3 with 2 owned gives 2/3, and the
    /// gate stays shut.
    /// </summary>
    public void checkItems()
    {
        haveItemAmount = 0;
        notHaveItemAmount = 0;
        allHaveTokens = false;
        allHaveNotTokens = false;

        if (haveItems.Length > 0)
        {
            foreach (string tkn in haveItems)
            {
                if (ownedByAnyone ? InventoryManager.instance.IsItemOwnedByAnyone(tkn)
                    : InventoryManager.instance.IsItemOwnedByCharacter(tkn, CharacterNames.GetNameStringForCharacter(owningCharacter)))
                {
                    haveItemAmount++;
                    if (haveItemAmount == haveItems.Length)
                    {
                        allHaveTokens = true;                     
                    }
                }
            }
        }
        else
        {
            // An empty haveItems list counts as satisfied.
            allHaveTokens = true;
        }

        if (notHaveItems.Length > 0)
        {
            foreach (string tkn in notHaveItems)
            {
                if (!(ownedByAnyone ? InventoryManager.instance.IsItemOwnedByAnyone(tkn)
                    : InventoryManager.instance.IsItemOwnedByCharacter(tkn, CharacterNames.GetNameStringForCharacter(owningCharacter))))
                {
                    notHaveItemAmount++;
                    // The count can never exceed the array length inside this loop, so this reset
                    // does not trigger.
                    if (notHaveItemAmount > notHaveItems.Length)
                    {
                        notHaveItemAmount = 0;
                    }

                    if (notHaveItemAmount == notHaveItems.Length)
                    {
                        allHaveNotTokens = true;                      
                    }
                }
            }
        }
        else
        {
            // An empty notHaveItems list counts as satisfied.
            allHaveNotTokens = true;
        }

        if (allHaveTokens && allHaveNotTokens)
        {
            haveItemAmount = 0;
            notHaveItemAmount = 0;
            // Unsubscribed before ending so later inventory changes do not try to end this step
            // again.
            InventoryManager.instance.checkItemsUpdate -= checkItems;
            manager.EndCurrentEvent(this);
        }
    }

    public override void OnFastForward()
    {
        InventoryManager.instance.checkItemsUpdate -= checkItems;

        // Fast forward forces the inventory into the passing state before recounting, so
        // description shows full counts.
        foreach (string tkn in haveItems)
        {
            InventoryManager.instance.AddItemByName(tkn, true);
        }

        foreach (string tkn in notHaveItems)
        {
            InventoryManager.instance.RemoveItemByName(tkn);
        }

        checkItems();

        manager.EndCurrentEvent(this);
    }
}
