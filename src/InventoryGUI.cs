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

    public void Open()
    {
        if (hidden)
        {
            return;
        }
        opened = true;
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
