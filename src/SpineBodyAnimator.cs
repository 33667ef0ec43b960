/*
 * Plays a Spine animation on one track of the SkeletonAnimation, chosen by the targeted body part,
 * and saves enough to resume it. Start plays the animation recorded through UpdateCachedAnim if
 * one was saved; otherwise it plays the inspector's animToPlay with the component's own loop
 * setting. Five values are written and read back as separator-joined tokens in the same order.
 */
using Spine.Unity;
using System.Text;
using UnityEngine;

[RequireComponent(typeof(SkeletonAnimation))]
public class SpineBodyAnimator : SerialisationBehaviour
{
    public enum PartsToAnimate
    {
        all,
        torso,
        legs,
        eyebrows,
        pupils
    }

    [HideInInspector]
    public PartsToAnimate partsToAnimate;
    /// <summary>
    /// Reset to 0 in Start; animateCharacter sets its own track, so this value does not decide
    /// where an animation plays.
    /// </summary>
    private int animLayer;

    [HideInInspector]
    public SkeletonAnimation skeletonAnim;
    public bool startAnimated = false;
    private bool setLoop = false;
    private bool IsPlaying = false;
    public float animLength = 0;

    [SpineAnimation("", "")]
    public string animToPlay;

    [HideInInspector]
    public string cachedAnim;
    private bool cacheAnimLoop;

    // Use this for initialization
  public override void Start ()
  {
    base.Start();
    animLayer = 0;

    // Overwrites setLoop with the component's loop flag, including any value DeserialiseTokens
    // loaded before this ran.
    setLoop = skeletonAnim.loop;
        // null or empty (as a save or the inspector leaves it) means nothing was saved, so the
        // inspector animation is used; otherwise the saved animation resumes.
        if (string.IsNullOrEmpty(cachedAnim))
        {
            // transform.parent must exist here, or this log line throws.
            Debug.Log("no cached anim found for " + transform.parent.name);
            animateCharacter(animLayer, animToPlay, setLoop);
        }
        else if (cachedAnim != string.Empty)
        {
            // Resumes with the saved loop flag rather than the component's own.
            animateCharacter(animLayer, cachedAnim, cacheAnimLoop);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
    }

    void Awake()
    {
        skeletonAnim = GetComponent<SkeletonAnimation>();
    }

    /// <summary>
    /// Only records the animation and its loop flag for saving and for the next Start; it plays
    /// nothing.
    /// </summary>
    public void UpdateCachedAnim(string anim, bool loop)
    {
        cachedAnim = anim;
        cacheAnimLoop = loop;
    }

    /// <summary>
    /// The track comes from partsToAnimate and replaces the animLayer argument: all uses 0, legs 1,
    /// torso 2, pupils 3 and eyebrows 4. For example, torso with "walk" sets that animation on
    /// track 2 and leaves the other tracks playing.
    /// </summary>
    public void animateCharacter(int animLayer, string animToPlay, bool setLoop)
    {

        if (partsToAnimate == PartsToAnimate.all)
        {
            animLayer = 0;
            skeletonAnim.state.SetAnimation(animLayer, animToPlay, setLoop);
        }
        if (partsToAnimate == PartsToAnimate.legs)
        {
            animLayer = 1;
            skeletonAnim.state.SetAnimation(animLayer, animToPlay, setLoop);
        }
        if (partsToAnimate == PartsToAnimate.torso)
        {
            animLayer = 2;
            skeletonAnim.state.SetAnimation(animLayer, animToPlay, setLoop);
        }
        if (partsToAnimate == PartsToAnimate.pupils)
        {
            animLayer = 3;
            skeletonAnim.state.SetAnimation(animLayer, animToPlay, setLoop);
        }
        if (partsToAnimate == PartsToAnimate.eyebrows)
        {
            animLayer = 4;
            skeletonAnim.state.SetAnimation(animLayer, animToPlay, setLoop);
        }
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        // Token order must match GetSerialisedString: playing flag, animation, loop, cached
        // animation, cached loop.
        IsPlaying = SerialisationUtility.DeserialiseBool(tokens[0]);
        animToPlay = tokens[1];
        setLoop = SerialisationUtility.DeserialiseBool(tokens[2]);
        cachedAnim = tokens[3];
        cacheAnimLoop = SerialisationUtility.DeserialiseBool(tokens[4]);
    }

    public override void GetSerialisedString(StringBuilder sb)
    {
        sb.Append(SerialisationUtility.Serialise(IsPlaying));
        sb.Append(serialisationSeparator);
        sb.Append(animToPlay);
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(setLoop));
        sb.Append(serialisationSeparator);
        sb.Append(cachedAnim);
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(cacheAnimLoop));
        sb.Append(serialisationSeparator);
    }

    public override bool IsSingleInstance { get { return false; } }
}
