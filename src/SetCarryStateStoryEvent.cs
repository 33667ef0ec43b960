/*
 * Runs a timed pick-up or put-down step for a character. OnEventEnter looks up the character's
 * carry sprite and Spine animators, subscribes OnEvent to the skeleton's animation events, records
 * the carrying state on the character and starts the optional animation. The sprite, interaction,
 * sound and animation-parameter changes in DoSpritesAndInteractions run when the animation fires
 * its GrabItem event, or when AnimDuration runs out if it never did. EndEvent unsubscribes from
 * the skeleton and ends the step. InternalAnimParam holds one animator parameter change applied
 * among those effects.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;

/// <summary>
/// One serialized parameter write: Label names the parameter, and only the value field matching
/// parameterType is used.
/// </summary>
[System.Serializable]
public class InternalAnimParam
{
    public enum ParameterType { Trigger, Bool, Int, Float }
    public SpriteAnimationParamaters[] animators;
    public ParameterType parameterType;

    public string Label;
    public bool Bool;
    public int Int;
    public float Float;

    /// <summary>
    /// Marks every non-null animator as triggered first, then writes the parameter of the chosen
    /// type to each; a null entry is logged once in each pass, so twice in all.
    /// </summary>
    public void DoAnimParams()
    {
        foreach (SpriteAnimationParamaters item in animators)
        {
            if(item != null)
            {
                item.BeenTriggered = true;
            }
            else
            {
                Debug.Log("Missing animator in CarryState");
            }

        }
        if(parameterType == ParameterType.Bool)
        {
            foreach (SpriteAnimationParamaters item in animators)
            {
                if(item != null)
                {
                    item.setBool(Label, Bool);
                }
                else
                {
                    Debug.Log("Missing animator in CarryState");
                }
            }
        }
        if (parameterType == ParameterType.Float)
        {
            foreach (SpriteAnimationParamaters item in animators)
            {
                if (item != null)
                {
                    item.setFloat(Label, Float);
                }
                else
                {
                    Debug.Log("Missing animator in CarryState");
                }
            }
        }
        if (parameterType == ParameterType.Int)
        {
            foreach (SpriteAnimationParamaters item in animators)
            {
                if (item != null)
                {
                    item.setInt(Label, Int);
                }
                else
                {
                    Debug.Log("Missing animator in CarryState");
                }
            }
        }
        if (parameterType == ParameterType.Trigger)
        {
            foreach (SpriteAnimationParamaters item in animators)
            {
                if (item != null)
                {
                    item.setTrigger(Label);
                }
                else
                {
                    Debug.Log("Missing animator in CarryState");
                }
            }
        }
    }
}

public class SetCarryStateStoryEvent : StoryEvent
{
	/// <summary>
	/// Selects which flag of every enable and disable interaction is switched: clickable, active or
	/// carry; CheckClickable follows each change.
	/// </summary>
	public enum HowToAffectInteractions
	{
		Clickable,
		Activated,
		Carry
	}

	public bool carrying = true;
	public Character character;
	/// <summary>
	/// Cached from character when description is read; if character is later unassigned, the last
	/// cached name is kept.
	/// </summary>
	private string characterName;

	private SpriteRenderer carrySpriteRenderer;
	private SpriteStateHandler carrySpriteStateHandler;

	public float spriteScale = 1;
	public Sprite objectSprite;
	public string Anim;

	public float AnimDuration;
	[HideInInspector]
	public float effectTime;

	public SpriteStateHandler[] enableSprites;
	public SpriteStateHandler[] disableSprites;

	public HowToAffectInteractions howToAffectInteractions;

	public Interaction[] EnableInteractions;
	public Interaction[] DisableInteractions;

	public SoundSource[] Sounds;
	public InternalAnimParam[] AnimParameters;

	private float count = 0;
	private float effectCount = 0;
	private bool beginTimer = false;

	private SpineBodyAnimator spineBodyAnim;
	private MoveStateAnimator walkStateAnim;
	private SkeletonAnimation skelAnim;
	/// <summary>
	/// Set once the GrabItem event has applied the effects, so the end of the timer does not apply
	/// them again; cleared on each entry.
	/// </summary>
	private bool activatedBySpine = false;


	public override string description{
		get{

			if (character != null) {
						characterName = character.name + "";
			}
			// A carry step of 2 s with 1 sprite enabled, 0 disabled, 2 interactions enabled and 1
			// disabled reads as the character name followed by carry 2s, Spr 1/0 , Int 2/1.
			if(carrying){
				return characterName + " carry " + AnimDuration +"s, " + "Spr "+ enableSprites.Length + "/" + disableSprites.Length + " , " + "Int " +EnableInteractions.Length+"/"+DisableInteractions.Length;
			}
			else{
				return characterName + " place " + AnimDuration + "s, " + "Spr "+ enableSprites.Length + "/" + disableSprites.Length + " , " + "Int " + EnableInteractions.Length+"/"+DisableInteractions.Length;
			}
		}
	}

	/// <summary>
	/// Spine event handler subscribed on entry; only an event whose data name is GrabItem applies
	/// the effects, and every other event is ignored.
	/// </summary>
	public void OnEvent (Spine.AnimationState state, int trackIndex, Spine.Event e){
		
		if (e.Data.name == "GrabItem"){
			DoSpritesAndInteractions();
			Debug.Log("grabbed item");
			activatedBySpine = true;
		}
	}

	public override void OnEventUpdate(){
		// The timer runs only after entry has set beginTimer and stops adding once count reaches
		// AnimDuration.
		if(beginTimer && count<AnimDuration){//count and actually play the event
			count += Time.deltaTime;
			effectCount += Time.deltaTime;
		}

		// Checked on every update: with AnimDuration 0 the step ends on the first update; with
		// AnimDuration 1.5 and 0.5 s frames, count reaches 1.5 on the third update and the step
		// ends there.
		if(count >= AnimDuration){//event is ready to be ended

			count = 0;

			// Applies the effects here only if the animation did not fire GrabItem, so each entry
			// applies them once either way.
			if(activatedBySpine == false){
				Debug.Log("no trigger in anim. Doing extra bits anyway");
				DoSpritesAndInteractions();
			}

			EndEvent();
		}

	}
	
	/// <summary>
	/// Sets the carry sprite and its scale, switches the carry sprite handler to the carrying
	/// state, then changes the listed interactions, sprites, sounds and animation parameters in
	/// that order, logging each null entry with the character and manager names.
	/// </summary>
	private void DoSpritesAndInteractions(){//called by spine Event or if spine event hasn't fired by end of anim
				if (carrySpriteRenderer != null) {
						// A missing objectSprite keeps the current sprite, but the scale is still
						// applied.
						if (objectSprite != null) {
								carrySpriteRenderer.sprite = objectSprite;
						}
						// A spriteScale of 2 gives a local scale of (2, 2, 1); z stays 1.
						carrySpriteRenderer.transform.localScale = new Vector3 (spriteScale, spriteScale, 1);
				}

				if (carrySpriteStateHandler != null) {
						carrySpriteStateHandler.SetState (carrying);
				}

				foreach (Interaction interaction in EnableInteractions) {
						if (interaction != null) {
								if (howToAffectInteractions == HowToAffectInteractions.Clickable) {
										interaction.SetClickable (true);
										interaction.CheckClickable ();
								}
								if (howToAffectInteractions == HowToAffectInteractions.Activated) {
										interaction.SetActive (true);
										interaction.CheckClickable ();
								}
								if (howToAffectInteractions == HowToAffectInteractions.Carry) {
										interaction.SetCarry (true);
										interaction.CheckClickable ();
								}
						} else {
								Debug.Log ("Missing enable interaction: " + character.name + " CarryState " + manager.name);
						}
				}
				foreach (Interaction interaction in DisableInteractions) {
						if (interaction != null) {
								if (howToAffectInteractions == HowToAffectInteractions.Clickable) {
										interaction.SetClickable (false);
										interaction.CheckClickable ();
								}
								if (howToAffectInteractions == HowToAffectInteractions.Activated) {
										interaction.SetActive (false);
										interaction.CheckClickable ();
								}
								if (howToAffectInteractions == HowToAffectInteractions.Carry) {
										interaction.SetCarry (false);
										interaction.CheckClickable ();
								}
						} else {
								Debug.Log ("Missing disable interaction: " + character.name + " CarryState " + manager.name);
						}
				}
				foreach (SpriteStateHandler sprite in enableSprites) {
						if (sprite != null) {
								sprite.SetState (true);
						} else {
								Debug.Log ("Missing enable sprite: " + character.name + " CarryState " + manager.name);
						}
				}
				foreach (SpriteStateHandler sprite in disableSprites) {
						if (sprite != null) {
								sprite.SetState (false);
						} else {
								Debug.Log ("Missing disable sprite: " + character.name + " CarryState " + manager.name);
						}
				}
				foreach (SoundSource sound in Sounds) {
						if (sound != null) {
								sound.PlaySound ();
						} else {
								Debug.Log ("Missing sound: " + character.name + " CarryState " + manager.name);
						}
				}
				foreach (InternalAnimParam animParameter in AnimParameters) {
						if (animParameter != null) {
								animParameter.DoAnimParams ();
						} else {
								Debug.Log ("Missing anim param: " + character.name + " CarryState " + manager.name);
						}
				}
	}

	/// <summary>
	/// Resets the per-run state, then looks up the carry objects; the character needs a child at
	/// CarryObject/CarryObjectSprite with a SpriteRenderer, and a SpineBodyAnimator below it.
	/// </summary>
	public override void OnEventEnter(){

		activatedBySpine = false;
		count = 0;
		effectCount = 0;
		carrySpriteRenderer = character.transform.Find("CarryObject/CarryObjectSprite").GetComponent<SpriteRenderer>();
		carrySpriteStateHandler = carrySpriteRenderer.GetComponent<SpriteStateHandler>();

		spineBodyAnim = character.GetComponentInChildren<SpineBodyAnimator>();
		walkStateAnim = character.GetComponent<MoveStateAnimator>();
		skelAnim = spineBodyAnim.skeletonAnim;
		// Subscribed on each entry; EndEvent removes it, so the handler does not stay attached
		// after the step ends.
		skelAnim.state.Event += OnEvent;

		// Stored now, before the animation or its GrabItem event, so the character reports the new
		// state for the whole step.
		character.isCarrying = carrying;
		if(carrying){
			// The sprite key is recorded only when picking up; putting down leaves the previous
			// key on the character.
			character.carrySpriteKey = SpriteReferenceList.GetKeyFromReferenceList(carrySpriteRenderer.gameObject, objectSprite);
		}
		character.carrySpriteScale = spriteScale;

		// Both branches start the same coroutine on the character and differ only in the log text.
		if(carrying && Anim != null){
			character.StartCoroutine(PlayAnimation());
			Debug.Log("picking up");
		}
		if (!carrying && Anim != null){
			character.StartCoroutine(PlayAnimation());
			Debug.Log("putting down");
		}

		beginTimer = true;
	}

	/// <summary>
	/// Waits until the end of the frame, clears every track on the skeleton's animation state, then
	/// plays Anim once on track 0.
	/// </summary>
	public IEnumerator PlayAnimation()
	{
		yield return new WaitForEndOfFrame();
		spineBodyAnim.skeletonAnim.state.ClearTracks();
		spineBodyAnim.animateCharacter(0, Anim, false);
	}

	public void EndEvent(){
		// skelAnim is only set on entry; a step fast-forwarded before it was entered has none.
		if (skelAnim != null) {
			skelAnim.state.Event -= OnEvent;
		}
		
		// Set again here so a fast-forwarded step, which never entered, still leaves the character
		// with the right carrying flag.
		character.isCarrying = carrying;
		
		manager.EndCurrentEvent(this);

	}

	/// <summary>
	/// Only the carrying flag is set and the step ended; the carry sprite, interactions, sprites,
	/// sounds and parameters are not changed on this path.
	/// </summary>
	public override void OnFastForward(){
		EndEvent();
	}
}
