/*
 * Runs a story step that shows a touch prompt over each listed interaction, keeps the prompts up
 * for highlightTime seconds, then hides them and ends. On entry the current input-enabled flag is
 * saved and input is switched off. hide restores that saved flag, so it relies on OnEventEnter
 * having run first. Each prompt is found by scene object name, built from the interaction's name
 * plus Highlight.
 */
using UnityEngine;

public class HighlightSomeInteractionsStoryEvent : StoryEvent
{
    public float highlightTime = 1f;
    public Interaction[] interactionsToHighlight;

    /// <summary>
    /// Seconds elapsed since the highlight began; only OnRewind sets it back to zero.
    /// </summary>
    float count;

    bool preEnterInputState;

    /// <summary>
    /// Reports no exit condition; the step ends itself through hide once the timer runs out.
    /// </summary>
    public override bool hasExitCondition
    {
        get
        {
            return false;

        }
    }

    public override string description
    {
        get
        {
            return "show " + interactionsToHighlight.Length + " interactions for " +highlightTime + "s";

        }
    }

    public override void OnEventEnter()
    {
        preEnterInputState = TouchManager.instance.inputEnabled;
        TouchManager.instance.inputEnabled = false;

        foreach (Interaction interaction in  this.interactionsToHighlight)
        {
            // An interaction named Door is looked up as the scene object DoorHighlight, which must
            // exist and carry a TouchPromptCircle.
            string interactionHighlightName = interaction.name + "Highlight";
            TouchPromptCircle interactionTouchPrompt = GameObject.Find(interactionHighlightName).GetComponent<TouchPromptCircle>();
            interactionTouchPrompt.ShowPrompt(interaction.transform.position, HighlightManager.instance.showAllAnimation);
        }
    }

    public void hide()
    {
        foreach (Interaction interaction in this.interactionsToHighlight)
        {
            string interactionHighlightName = interaction.name + "Highlight";
            TouchPromptCircle interactionTouchPrompt = GameObject.Find(interactionHighlightName).GetComponent<TouchPromptCircle>();
            interactionTouchPrompt.ShowPrompt(interaction.transform.position, HighlightManager.instance.hideAllAnimation);
        }

        TouchManager.instance.inputEnabled = preEnterInputState;

        manager.EndCurrentEvent(this);
    }

    public override void OnEventUpdate()
    {
        count += Time.deltaTime;
        // With highlightTime 1 and 0.4 s frames, count reaches 1.2 on the third update and the
        // prompts are hidden.
        if (count > highlightTime)
        {
            hide();
        }
    }

    public override void OnRewind()
    {
        count = 0;
    }

    /// <summary>
    /// Skips the rest of the highlight: the prompts shown on entry are hidden, the input state
    /// saved on entry is restored, and the step ends.
    /// </summary>
    public override void OnFastForward()
    {
        hide();
    }
}
