using UnityEngine;

/// <summary>
/// The pause menu at "UI Root/PauseMenu". Its buttons call Open, Close or Toggle; listeners such as
/// SetUIVisibility hear every change. The object stays active so GameObject.Find finds it.
/// </summary>
public class PauseMenuController : MonoBehaviour
{
    public event System.Action<PauseMenuController> onPauseMenuStateChanged;

    /// <summary>
    /// The menu's widgets, shown while opened.
    /// </summary>
    public GameObject panel;

    public bool opened { get; private set; }

    public void Open()
    {
        SetOpened(true);
    }

    public void Close()
    {
        SetOpened(false);
    }

    public void Toggle()
    {
        SetOpened(!opened);
    }

    void SetOpened(bool open)
    {
        opened = open;
        if (panel != null)
        {
            panel.SetActive(open);
        }
        if (onPauseMenuStateChanged != null)
        {
            onPauseMenuStateChanged(this);
        }
    }
}
