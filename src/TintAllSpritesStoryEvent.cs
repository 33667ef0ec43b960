/*
 * Fades the colour of the scene's sprites along gradient over duration seconds, then sets the
 * gradient's end colour and ends the step. Entry replaces spriteRenderers with every
 * SpriteRenderer found at that moment; SetColors skips those under a root named Highlights or UI
 * Root, on sorting layer InspectedObjects, or in the cannotTintAll layer.
 */
using UnityEngine;

public class TintAllSpritesStoryEvent : StoryEvent
{
    public SpriteRenderer[] spriteRenderers;

    public Gradient gradient;

    public float duration;
    float progress;

    public override string description
    {
        get { return "duration " + duration.ToString() + " sec"; }
    }

    public override void OnEventEnter()
    {
        // Overwrites any list set in the inspector; sprites created after entry are not tinted.
        spriteRenderers = (SpriteRenderer[])FindObjectsOfType(typeof(SpriteRenderer));


        progress = 0;
    }

    public override void OnEventUpdate()
    {
        progress += Time.deltaTime;

        if (progress > this.duration)
        {
            SetSpritesEndColorAndExit();
        }

        // With duration 2, a progress of 0.5 s samples the gradient at 0.25.
        Color newColor = this.gradient.Evaluate(this.progress / this.duration);

        this.SetColors(newColor);
    }

    public override void OnFastForward()
    {
        SetSpritesEndColorAndExit();
    }

    private void SetSpritesEndColorAndExit()
    {
        Color endColor = this.gradient.Evaluate(1);
        this.SetColors(endColor);

        manager.EndCurrentEvent(this);
    }

    private void SetColors(Color color)
    {
        foreach (SpriteRenderer renderer in spriteRenderers)
        {
            Transform root = renderer.transform.root;
            string layer = renderer.sortingLayerName;
            if (root != null && (root.name == "Highlights" || root.name == "UI Root" || layer == "InspectedObjects" || renderer.gameObject.layer == LayerMask.NameToLayer("cannotTintAll")))
            {
                continue;
            }
            renderer.color = color;
        }
    }
}
