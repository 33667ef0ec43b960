using UnityEngine;

/// <summary>
/// Jumps to the first point of a fixed path and walks its segments without pathfinding.
/// </summary>
public class FollowPathCharacterAction : CharacterAction
{
    private Vector2[] path;

    public FollowPathCharacterAction(Character character, Vector2[] path)
        : base(character)
    {
        // Copied, as callers reuse the array for the next character.
        this.path = (Vector2[])path.Clone();
    }

    protected override void OnRun()
    {
        character.mover.FollowHardcodedPath(path, RaiseDone);
    }

    public override void Stop()
    {
        character.mover.StopMovement();
    }
}
