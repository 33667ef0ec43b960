/*
 * Keeps the set of dead-head part indices the player has been given and shows or hides panel on
 * Open and Close. The indices are saved joined by the separator, and restoring replaces the list
 * with the saved ones.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Inventory panel of the dead head's parts. The parts given are saved once for the whole game.
/// </summary>
public class InventoryGUIDeadHeadPanel : SerialisationBehaviour
{
    public static InventoryGUIDeadHeadPanel instance { get; private set; }

    /// <summary>
    /// The widgets shown while open; this object itself stays active.
    /// </summary>
    public GameObject panel;

    public bool opened { get; private set; }

    /// <summary>
    /// Indices are kept in the order given, and GiveBodyPart keeps out duplicates.
    /// </summary>
    List<int> bodyParts = new List<int>();

    void Awake()
    {
        instance = this;
    }

    public bool HasBodyPart(int index)
    {
        return bodyParts.Contains(index);
    }

    public void GiveBodyPart(int index)
    {
        if (!bodyParts.Contains(index))
        {
            bodyParts.Add(index);
        }
    }

    public void Open()
    {
        SetOpened(true);
    }

    public void Close()
    {
        SetOpened(false);
    }

    void SetOpened(bool open)
    {
        opened = open;
        // panel is optional, and opened is tracked either way.
        if (panel != null)
        {
            panel.SetActive(open);
        }
    }

    public override bool IsSingleInstance
    {
        get { return true; }
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        bodyParts.Clear();
        foreach (string token in tokens)
        {
            // Empty tokens are skipped rather than parsed as an index.
            if (!string.IsNullOrEmpty(token))
            {
                bodyParts.Add(SerialisationUtility.DeserialiseInt(token));
            }
        }
    }

    public override void GetSerialisedString(StringBuilder sb)
    {
        for (int i = 0; i < bodyParts.Count; i++)
        {
            // The separator goes only between entries, so [3, 1] is written as "3", separator,
            // "1".
            if (i > 0)
            {
                sb.Append(serialisationSeparator);
            }
            sb.Append(bodyParts[i]);
        }
    }
}
