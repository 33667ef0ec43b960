/// <summary>
/// Unity layer indices used by the game.
/// </summary>
public enum Layers
{
    WalkingArea = 8,
}
