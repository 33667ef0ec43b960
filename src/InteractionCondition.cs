using UnityEngine;

/// <summary>
/// Extra check an Interaction runs before it acts; the first one returning false stops the tap.
/// It may run twice for one tap (OnTouchEnd and CreateMoveAction).
/// </summary>
public abstract class InteractionCondition : MonoBehaviour
{
    public abstract bool OnCheckInteraction();
}
