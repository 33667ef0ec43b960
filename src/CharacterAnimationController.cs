using UnityEngine;

/// <summary>
/// Keeps the character's body animation state and plays the matching looping Spine animation on
/// track 0 of the SpineBodyAnimator below it. An empty animation name plays nothing.
/// </summary>
public class CharacterAnimationController : MonoBehaviour
{
    public string idleAnimation;
    public string walkAnimation;

    public System.Action<CharacterAnimationState> onStateChanged;

    public CharacterAnimationState currentState { get; private set; }

    private SpineBodyAnimator bodyAnimator;

    void Awake()
    {
        bodyAnimator = GetComponentInChildren<SpineBodyAnimator>();
    }

    public void ChangeState(CharacterAnimationState state)
    {
        currentState = state;
        if (onStateChanged != null)
        {
            onStateChanged(state);
        }

        string anim = state == CharacterAnimationState.Walk ? walkAnimation : idleAnimation;
        if (bodyAnimator != null && !string.IsNullOrEmpty(anim))
        {
            bodyAnimator.animateCharacter(0, anim, true);
        }
    }
}
