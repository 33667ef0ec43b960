using UnityEngine;

/// <summary>
/// One item widget under "ItemGrid" (SetInventorySlideSize counts them). A click on the widget
/// selects its item.
/// </summary>
public class InventoryGUIItem : MonoBehaviour
{
    public string itemKey;

    /// <summary>
    /// NGUI sends OnClick to the clicked widget.
    /// </summary>
    void OnClick()
    {
        InventoryGUI.instance.SelectItem(itemKey);
    }
}
