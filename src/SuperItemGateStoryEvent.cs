/*
 * Gates the chain on inventory contents: every name in haveItems must be owned and every name in
 * notHaveItems must not be, checked against owningCharacter or, with ownedByAnyone, against any
 * holder. checkItems recounts from zero each time. It runs on entry and whenever InventoryManager
 * raises checkItemsUpdate, and when both sides pass it unsubscribes and ends the step.
 * Fast-forward forces the state by adding every required item and removing every forbidden one,
 * then ends.
 */
using UnityEngine;

public class SuperItemGateStoryEvent : StoryEvent
{
    public CharacterNames.NamedCharacter owningCharacter;

    public bool ownedByAnyone = false;

    public string[] haveItems;

    public string[] notHaveItems;

    /// <summary>
    /// haveItemAmount and notHaveItemAmount are the counts that description shows; both are set
    /// back to zero when the gate passes.
    /// </summary>
    int haveItemAmount;
    bool allHaveItems;
    int notHaveItemAmount;
    bool allHaveNotItems;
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
            return "Have " + haveItemAmount + "/" + haveItems.Length + ", NotHave " + notHaveItemAmount + "/" + notHaveItems.Length;
        }
    }

    public override void OnEventEnter()
    {
        // Removing before adding keeps a step that is entered again from holding two
        // subscriptions.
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
        allHaveItems = false;
        allHaveNotItems = false;
    }

    public override void OnEventUpdate()
    {
       
    }

    public void checkItems()
    {
        haveItemAmount = 0;
        notHaveItemAmount = 0;
        allHaveItems = false;
        allHaveNotItems = false;

        // An empty list counts as satisfied, so with both lists empty the gate passes on the first
        // check. For example, two names in haveItems with only one owned gives haveItemAmount 1
        // and allHaveItems false.
        if (haveItems.Length > 0)
        {
            foreach (string item in haveItems)
            {
                if (ownedByAnyone ? InventoryManager.instance.IsItemOwnedByAnyone(item)
                    : InventoryManager.instance.IsItemOwnedByCharacter(item, CharacterNames.GetNameStringForCharacter(owningCharacter)))
                {
                    haveItemAmount++;
                    if (haveItemAmount == haveItems.Length)
                    {
                        allHaveItems = true;                     
                    }
                }
            }
        }
        else
        {
            allHaveItems = true;
        }

        if (notHaveItems.Length > 0)
        {
            foreach (string item in notHaveItems)
            {
                // This counts the items that are not owned. With three forbidden names and one of
                // them owned, notHaveItemAmount ends at 2 and allHaveNotItems stays false.
                if (!(ownedByAnyone ? InventoryManager.instance.IsItemOwnedByAnyone(item)
                    : InventoryManager.instance.IsItemOwnedByCharacter(item, CharacterNames.GetNameStringForCharacter(owningCharacter))))
                {
                    notHaveItemAmount++;
                    if (notHaveItemAmount > notHaveItems.Length)
                    {
                        notHaveItemAmount = 0;
                    }

                    if (notHaveItemAmount == notHaveItems.Length)
                    {
                        allHaveNotItems = true;                      
                    }
                }
            }
        }
        else
        {
            allHaveNotItems = true;
        }

        if (allHaveItems && allHaveNotItems)
        {
            haveItemAmount = 0;
            notHaveItemAmount = 0;
            InventoryManager.instance.checkItemsUpdate -= checkItems;
            manager.EndCurrentEvent(this);
        }
    }

    public override void OnFastForward()
    {
        InventoryManager.instance.checkItemsUpdate -= checkItems;

        foreach (string item in haveItems)
        {
            // This overload takes no character argument, unlike the ownership checks above.
            InventoryManager.instance.AddItemByName(item, true);
        }

        foreach (string item in notHaveItems)
        {
            InventoryManager.instance.RemoveItemByName(item);
        }

        checkItems();

        manager.EndCurrentEvent(this);
    }
}
