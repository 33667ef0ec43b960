/*
 * Fades a fixed list of sprite renderers through gradient over duration seconds, then sets the
 * gradient's end colour on all of them and ends the step; fast-forward jumps straight to the end
 * colour.
 */
using UnityEngine;


public class TintSpritesStoryEvent : StoryEvent
{


    public SpriteRenderer[] spriteRenderers;

    public Gradient gradient;

    public float duration;
    float progress;

    public override void OnEventEnter()
    {
        progress = 0;
        this.OnEventUpdate(); //Set colour to first color on the gradient;
    }


    public override string description
    {
        get { return "Tinting " + this.spriteRenderers.Length + " over " + this.duration + " seconds"; }
    }

    public override void OnEventUpdate()
    {
        progress += Time.deltaTime;

        // Strictly greater, so with duration 1 a progress of exactly 1 still takes the normal path
        // and the step ends on the next update.
        if (progress > this.duration)
        {
            SetSpritesEndColorAndExit();
        }

        // With duration 4 and progress 1, the gradient is sampled at 0.25, and every renderer gets
        // the same colour.
        Color color = this.gradient.Evaluate(progress / this.duration);

        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
        {
            spriteRenderer.color = color;
        }
    }

    public override void OnFastForward()
    {
        SetSpritesEndColorAndExit();
    }

    private void SetSpritesEndColorAndExit()
    {
        Color endColor = this.gradient.Evaluate(1);

        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
        {
            spriteRenderer.color = endColor;
        }

        manager.EndCurrentEvent(this);
    }
}
