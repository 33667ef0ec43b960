/*
 * Each call looks up an interaction's prompt again by the name "<name>Highlight", and the shared
 * allShown flag links the calls. While allShown is set, single flashes are skipped, and a flash's
 * delayed hide does nothing. Hide-all hides every shown prompt without the tappable checks that
 * show-all uses.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the touch prompts of the interactions: all tappable ones (clickable, collider enabled)
/// while Space or a long touch is held, or one briefly when it is tapped. An interaction without a
/// "&lt;name&gt;Highlight" prompt in the scene shows nothing.
/// </summary>
public class HighlightManager : MonoBehaviour
{
    public static HighlightManager instance { get; private set; }

    /// <summary>
    /// Both default curves run 0.2 seconds. They are passed to ShowPrompt: the show curve rises
    /// from 0 to 1, and the hide curve falls from 1 to 0.
    /// </summary>
    public AnimationCurve showAllAnimation = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.2f, 1f));
    public AnimationCurve hideAllAnimation = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.2f, 0f));
    /// <summary>
    /// Seconds a tapped interaction's prompt stays before it hides again.
    /// </summary>
    public float flashTime = 0.5f;

    /// <summary>
    /// A flash that ends while all prompts are shown must not hide a prompt that show-all put up.
    /// </summary>
    bool allShown;

    void Awake()
    {
        instance = this;
    }

    public void ShowAllInteractHighlights()
    {
        allShown = true;
        foreach (Interaction interaction in (Interaction[])FindObjectsOfType(typeof(Interaction)))
        {
            TouchPromptCircle prompt = FindPrompt(interaction);
            Collider2D collider = interaction.GetComponent<Collider2D>();
            if (prompt != null && interaction.clickable && collider != null && collider.enabled
                && interaction.highlight != Interaction.Highlight.Hidden && !interaction.hideModularHighlight)
            {
                prompt.ShowPrompt(interaction.transform.position, showAllAnimation);
            }
        }
    }

    public void HideAllInteractHighlights()
    {
        allShown = false;
        foreach (Interaction interaction in (Interaction[])FindObjectsOfType(typeof(Interaction)))
        {
            Hide(interaction);
        }
    }

    public void ShowInteractHighlight(Interaction interaction)
    {
        TouchPromptCircle prompt = FindPrompt(interaction);
        // Unlike show-all, a single flash does not check clickable or the collider.
        if (prompt == null || allShown || interaction.highlight == Interaction.Highlight.Hidden || interaction.hideModularHighlight)
        {
            return;
        }
        prompt.ShowPrompt(interaction.transform.position, showAllAnimation);
        StartCoroutine(HideAfterFlash(interaction));
    }

    IEnumerator HideAfterFlash(Interaction interaction)
    {
        // WaitForSeconds counts scaled time.
        yield return new WaitForSeconds(flashTime);
        // The interaction may have been destroyed during the wait, and Unity's null check catches
        // that.
        if (!allShown && interaction != null)
        {
            Hide(interaction);
        }
    }

    void Hide(Interaction interaction)
    {
        TouchPromptCircle prompt = FindPrompt(interaction);
        // Only a shown prompt plays the hide curve, so prompts that are already hidden do not fade
        // again.
        if (prompt != null && prompt.shown)
        {
            prompt.ShowPrompt(interaction.transform.position, hideAllAnimation);
        }
    }

    TouchPromptCircle FindPrompt(Interaction interaction)
    {
        // GameObject.Find returns active objects only.
        GameObject promptObject = GameObject.Find(interaction.name + "Highlight");
        return promptObject != null ? promptObject.GetComponent<TouchPromptCircle>() : null;
    }
}
