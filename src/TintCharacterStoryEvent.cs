/*
 * Fades a character's Spine skeleton and every SpriteRenderer below it, inactive ones included,
 * through gradient over duration seconds, then applies the end colour and ends the step. With
 * cacheCharacterObjects set, the skeleton and renderers are looked up once and reused on later
 * entries; otherwise they are looked up again on every entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

public class TintCharacterStoryEvent : StoryEvent
{
    public Character character;
    public Gradient gradient;
    public float duration;
    public bool cacheCharacterObjects = false;
    Skeleton characterSkeleton;
    SpriteRenderer[] characterSpriteRenderers;
    float progress;

    List<Slot> allSlots = new List<Slot>();

    public override void OnEventEnter()
    {
        progress = 0;
        if (characterSkeleton == null || !cacheCharacterObjects)
        {
            SetCharacterObjects();
        }
        this.OnEventUpdate(); //Set colour to first color on the gradient;
    }

    public override string description
    {
        // Prints the character object itself, so the text is whatever its ToString gives.
        get { return "Tinting " + this.character + " over " + this.duration + " seconds"; }
    }

    public override void OnEventUpdate()
    {
        progress += Time.deltaTime;

        // Uses >= so a progress of exactly duration ends the step; with duration 1 and 0.25 s
        // frames that happens on the fourth update.
        if (progress >= this.duration)
        {
            SetSpritesEndColorAndExit();
        }

        this.UpdateTint(progress / this.duration);
    }

    public override void OnFastForward()
    {
        // A step fast-forwarded before it was entered has not looked up its objects yet.
        if (characterSkeleton == null)
        {
            SetCharacterObjects();
        }
        SetSpritesEndColorAndExit();
    }

    private void SetSpritesEndColorAndExit()
    {
        UpdateTint(1);
        manager.EndCurrentEvent(this);
    }

    private void UpdateTint(float t)
    {
        Color color = this.gradient.Evaluate(t);
        // One colour goes to the whole skeleton and to every cached renderer alike.
        characterSkeleton.SetColor(color);
        for (int i = 0; i < characterSpriteRenderers.Length; ++i)
        {
            characterSpriteRenderers[i].color = color;
        }
    }

    private void SetCharacterObjects()
    {
        characterSkeleton = character.GetComponentInChildren<SkeletonAnimation>().Skeleton;
        characterSpriteRenderers = character.GetComponentsInChildren<SpriteRenderer>(true);
    }
}
