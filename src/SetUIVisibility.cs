/*
 * Shows or hides a UI sprite and its collider together, saves the chosen visibility, and can hide
 * the element while the pause menu is open. Start finds the pause menu, applies the saved or
 * default state and subscribes to the menu's state changes. When the menu closes, the stored state
 * is restored.
 */
using UnityEngine;
using System.Text;

public class SetUIVisibility : SerialisationBehaviour
{
    public bool hideOnPauseMenu = false;

    private PauseMenuController pauseMenu;
    /// <summary>
    /// The visibility that is saved and restored; it stays false unless it is set or loaded.
    /// </summary>
    private bool state;

    public override void Start()
    {
        base.Start();

        // The scene must contain "UI Root/PauseMenu" with a PauseMenuController, or this line
        // throws.
        pauseMenu = GameObject.Find("UI Root/PauseMenu").GetComponent<PauseMenuController>();
        setVisibility(state, true);

        pauseMenu.onPauseMenuStateChanged += OnPauseControllerStateChanged;
    }

    /// <summary>
    /// Passing updateState as false changes only what is shown and keeps state, which is how the
    /// pause menu hides the element for a while.
    /// </summary>
    public void setVisibility(bool currentVisibility, bool updateState = true)
    {
        if(currentVisibility == true)
        {
            GetComponent<UI2DSprite>().enabled = true;
            GetComponent<BoxCollider>().enabled = true;
        }

        if(currentVisibility == false)
        {
            GetComponent<UI2DSprite>().enabled = false;
            GetComponent<BoxCollider>().enabled = false;

        }
        if (updateState)
        {
            state = currentVisibility;
        }
    }

    private void OnPauseControllerStateChanged(PauseMenuController controller)
    {
        if (hideOnPauseMenu)
        {
            if (controller.opened)
            {
                setVisibility(false, false);
            }
            else
            {
                // Reapplying state brings back whatever visibility was chosen before the menu
                // opened.
                setVisibility(state, true);
            }
        }
    }

    public override bool IsSingleInstance { get { return false; } }

    protected override void DeserialiseTokens(string[] tokens)
    {
        // An empty token leaves state at its current value.
        if (!string.IsNullOrEmpty(tokens[0]))
        {
            state = SerialisationUtility.DeserialiseBool(tokens[0]);
        }
    }

    public override void GetSerialisedString(StringBuilder sb)
    {
        sb.Append(SerialisationUtility.Serialise(state));
    }
}
