using UnityEngine;

/// <summary>
/// The inventory panel. Its buttons call Open, Close and SelectItem; story steps listen to the
/// events. While any hide token is held the panel is hidden.
/// </summary>
public class InventoryGUI : MonoBehaviour
{
    public static InventoryGUI instance { get; private set; }

    public event System.Action onItemSelected;
    public event System.Action onInventoryOpen;
    public event System.Action onInventoryClose;

    /// <summary>
    /// The widgets shown or hidden; this object itself stays active.
    /// </summary>
    public GameObject panel;

    /// <summary>
    /// The widget made under "ItemGrid" for each item the current character holds.
    /// </summary>
    public InventoryGUIItem itemPrefab;

    Transform itemGrid;

    public bool opened { get; private set; }

    TokenCounter hideCounter = new TokenCounter();

    public bool hidden
    {
        get { return !hideCounter.Empty; }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The grid is found while the panel is shown, as it is at the start of the scene.
    /// </summary>
    void Start()
    {
        itemGrid = GameObject.Find("ItemGrid").transform;
        InventoryManager.instance.checkItemsUpdate += UpdateItems;
    }

    /// <summary>
    /// Replaces the grid's widgets with one per item of the current inventory. Until the
    /// characters have started there is no current inventory; Open fills the grid then.
    /// </summary>
    void UpdateItems()
    {
        string owner = InventoryManager.instance.currentInventory;
        if (string.IsNullOrEmpty(owner))
        {
            return;
        }
        foreach (InventoryGUIItem shown in itemGrid.GetComponentsInChildren<InventoryGUIItem>(true))
        {
            // Taken out of the grid at once, as Destroy waits for the end of the frame.
            shown.transform.parent = null;
            Destroy(shown.gameObject);
        }
        foreach (InventoryItem item in InventoryManager.instance.GetInventory(owner))
        {
            InventoryGUIItem widget = Instantiate(itemPrefab);
            widget.transform.parent = itemGrid;
            widget.itemKey = item.nameLocalisationKey;
        }
    }

    public void Open()
    {
        if (hidden)
        {
            return;
        }
        opened = true;
        UpdateItems();
        if (onInventoryOpen != null)
        {
            onInventoryOpen();
        }
    }

    public void Close()
    {
        opened = false;
        if (onInventoryClose != null)
        {
            onInventoryClose();
        }
    }

    public void SelectItem(string key)
    {
        InventoryManager.instance.SelectItem(key);
        if (onItemSelected != null)
        {
            onItemSelected();
        }
    }

    public TokenCounter.Token AddHideCounter()
    {
        TokenCounter.Token token = hideCounter.AddToken();
        UpdateVisibility();
        return token;
    }

    public void RemoveHideCounter(TokenCounter.Token token)
    {
        hideCounter.RemoveToken(token);
        UpdateVisibility();
    }

    void UpdateVisibility()
    {
        if (panel != null)
        {
            panel.SetActive(!hidden);
        }
    }
}
