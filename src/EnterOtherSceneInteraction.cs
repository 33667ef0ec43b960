using UnityEngine;

/// <summary>
/// A door to otherSceneName. Tapping it (after the walk to it, when walkToBeforeInteracting)
/// leaves a CameFromSceneMessage and loads the other scene. On arrival CharacterManager walks the
/// character from this door's walk-to point to OnEnterSceneWalkToOffset, and Gavin from
/// OnEnterSceneGavinStartPoint to OnEnterSceneGavinWalkToOffset (all relative to the door), when
/// the door leads back to the scene the player came from.
/// </summary>
public class EnterOtherSceneInteraction : Interaction
{
    public string otherSceneName;
    /// <summary>
    /// Name of the door to arrive at in the other scene; empty means any door leading back here.
    /// </summary>
    public string specificDoorName = string.Empty;
    public bool hideIris;

    public Vector2 OnEnterSceneWalkToOffset;
    public Vector2 OnEnterSceneGavinStartPoint;
    public Vector2 OnEnterSceneGavinWalkToOffset;

    protected override void DoInteraction()
    {
        CameFromSceneMessage.CreateMessage(CharacterManager.instance.interactiveCharacterName,
            !string.IsNullOrEmpty(specificDoorName), specificDoorName, string.Empty);
        base.DoInteraction();
        LevelLoadManager.LoadLevel(otherSceneName, hideIris);
    }

    /// <summary>
    /// A restored door is already activated, so later taps go through the same walk and load.
    /// </summary>
    protected override void DoInteractionAfterActivated()
    {
        if (walkToBeforeInteracting)
        {
            CreateMoveAction(DoInteraction);
        }
        else
        {
            DoInteraction();
        }
    }
}
