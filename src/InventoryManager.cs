using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Per-character inventories of items from the catalogue `items`, found by nameLocalisationKey,
/// and the one selected item. The inventories are saved once for the whole game (single
/// instance), so they carry across reloads and scene changes.
/// </summary>
public class InventoryManager : SerialisationBehaviour
{
    public static InventoryManager instance { get; private set; }

    public List<InventoryItem> items = new List<InventoryItem>();

    public delegate void ItemDeselected(InventoryItem item);
    public event ItemDeselected OnItemDeselected;

    public delegate void CheckItemsUpdate();
    /// <summary>
    /// Raised after every add or remove and when the shown inventory changes.
    /// </summary>
    public event CheckItemsUpdate checkItemsUpdate;

    public InventoryItem selectedItem { get; private set; }

    Dictionary<string, List<InventoryItem>> inventories = new Dictionary<string, List<InventoryItem>>();
    string currentInventoryName;
    bool restored;

    /// <summary>
    /// Restores here when a SerialisationManager already exists, so that other Starts (the door
    /// entry in CharacterManager.Start asks who owns Gavin) see the saved inventories.
    /// </summary>
    void Awake()
    {
        instance = this;
        if (SerialisationManager.instance != null)
        {
            base.Start();
            restored = true;
        }
    }

    public override void Start()
    {
        if (!restored)
        {
            base.Start();
        }
    }

    /// <summary>
    /// The inventory ChangeCurrentInventory chose, else the interactive character's.
    /// </summary>
    public string currentInventory
    {
        get
        {
            if (string.IsNullOrEmpty(currentInventoryName) && CharacterManager.instance != null)
            {
                return CharacterManager.instance.interactiveCharacterName;
            }
            return currentInventoryName;
        }
    }

    public void ChangeCurrentInventory(string characterName)
    {
        currentInventoryName = characterName;
        RaiseItemsUpdate();
    }

    /// <summary>
    /// The items a character holds, in the order received.
    /// </summary>
    public List<InventoryItem> GetInventory(string characterName)
    {
        List<InventoryItem> inventory;
        if (!inventories.TryGetValue(characterName, out inventory))
        {
            inventory = new List<InventoryItem>();
            inventories[characterName] = inventory;
        }
        return inventory;
    }

    /// <summary>
    /// Gives the item to the current inventory's owner. notify is true at every call site.
    /// </summary>
    public void AddItemByName(string key, bool notify)
    {
        if (string.IsNullOrEmpty(currentInventory))
        {
            Debug.LogError("No current inventory to add " + key + " to");
            return;
        }
        AddItemByName(key, currentInventory, notify);
    }

    public void AddItemByName(string key, string characterName, bool notify)
    {
        InventoryItem item = FindItem(key);
        if (item == null)
        {
            return;
        }
        List<InventoryItem> inventory = GetInventory(characterName);
        if (!inventory.Contains(item))
        {
            inventory.Add(item);
        }
        RaiseItemsUpdate();
    }

    /// <summary>
    /// Takes the item from whoever owns it; a selected item is deselected first.
    /// </summary>
    public void RemoveItemByName(string key)
    {
        InventoryItem item = FindItem(key);
        if (item == null)
        {
            return;
        }
        if (selectedItem == item)
        {
            DeselectItem();
        }
        foreach (List<InventoryItem> inventory in inventories.Values)
        {
            inventory.Remove(item);
        }
        RaiseItemsUpdate();
    }

    public bool IsItemOwnedByCharacter(string key, string characterName)
    {
        List<InventoryItem> inventory;
        return inventories.TryGetValue(characterName, out inventory)
            && inventory.Exists(i => i.nameLocalisationKey == key);
    }

    /// <summary>
    /// Whether any character holds the item.
    /// </summary>
    public bool IsItemOwnedByAnyone(string key)
    {
        foreach (string characterName in inventories.Keys)
        {
            if (IsItemOwnedByCharacter(key, characterName))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Selecting another item first deselects the current one (raising OnItemDeselected).
    /// </summary>
    public void SelectItem(string key)
    {
        InventoryItem item = FindItem(key);
        if (item == null)
        {
            return;
        }
        if (selectedItem != null && selectedItem != item)
        {
            DeselectItem();
        }
        selectedItem = item;
    }

    public void DeselectItem()
    {
        if (selectedItem == null)
        {
            return;
        }
        InventoryItem item = selectedItem;
        selectedItem = null;
        if (OnItemDeselected != null)
        {
            OnItemDeselected(item);
        }
    }

    /// <summary>
    /// The correct item was used: it is consumed. The companions ("Gavin", "Robot") are
    /// characters, not consumables, and stay. A second report for the same use finds nothing.
    /// </summary>
    public void ItemUsed(InventoryItem item)
    {
        if (item.nameLocalisationKey == CharacterManager.gavinItemName || item.nameLocalisationKey == "Robot")
        {
            return;
        }
        RemoveItemByName(item.nameLocalisationKey);
    }

    InventoryItem FindItem(string key)
    {
        InventoryItem item = items.Find(i => i != null && i.nameLocalisationKey == key);
        if (item == null)
        {
            Debug.LogError("InventoryManager: unknown item " + key);
        }
        return item;
    }

    void RaiseItemsUpdate()
    {
        if (checkItemsUpdate != null)
        {
            checkItemsUpdate();
        }
    }

    public override bool IsSingleInstance
    {
        get { return true; }
    }

    /// <summary>
    /// Pairs of character name and item key; an empty string means nobody holds anything.
    /// </summary>
    protected override void DeserialiseTokens(string[] tokens)
    {
        inventories.Clear();
        for (int i = 0; i + 1 < tokens.Length; i += 2)
        {
            InventoryItem item = FindItem(tokens[i + 1]);
            if (item != null)
            {
                GetInventory(tokens[i]).Add(item);
            }
        }
    }

    public override void GetSerialisedString(StringBuilder sb)
    {
        foreach (KeyValuePair<string, List<InventoryItem>> inventory in inventories)
        {
            foreach (InventoryItem item in inventory.Value)
            {
                if (sb.Length > 0)
                {
                    sb.Append(serialisationSeparator);
                }
                sb.Append(inventory.Key);
                sb.Append(serialisationSeparator);
                sb.Append(item.nameLocalisationKey);
            }
        }
    }
}
