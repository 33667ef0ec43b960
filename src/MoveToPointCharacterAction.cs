using UnityEngine;

/// <summary>
/// Walks (or, after a double tap, runs) to a point on the navigation graph.
/// </summary>
public class MoveToPointCharacterAction : CharacterAction
{
    private Vector2 destination;
    private bool run;

    /// <summary>
    /// interruptible is false only for MoveToPointInteraction, whose walks hold the input lock;
    /// nothing here depends on it.
    /// </summary>
    public MoveToPointCharacterAction(Character character, Vector2 destination, bool interruptible, bool run)
        : base(character)
    {
        this.destination = destination;
        this.run = run;
    }

    protected override void OnRun()
    {
        character.mover.MoveToPoint(destination, RaiseDone, run);
    }

    public override void Stop()
    {
        character.mover.StopMovement();
    }
}
