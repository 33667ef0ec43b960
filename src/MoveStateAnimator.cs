using UnityEngine;

/// <summary>
/// Puts the character into Walk while its mover moves and back into Idle when it stops.
/// </summary>
public class MoveStateAnimator : MonoBehaviour
{
    private CharacterMover mover;
    private CharacterAnimationController animationController;
    private bool wasMoving;

    void Awake()
    {
        mover = GetComponent<CharacterMover>();
        animationController = GetComponent<CharacterAnimationController>();
    }

    void Update()
    {
        if (mover == null || animationController == null || mover.isMoving == wasMoving)
        {
            return;
        }
        wasMoving = mover.isMoving;
        animationController.ChangeState(wasMoving ? CharacterAnimationState.Walk : CharacterAnimationState.Idle);
    }
}
