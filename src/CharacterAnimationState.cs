/// <summary>
/// Body animation states of a character.
/// </summary>
public enum CharacterAnimationState
{
    Idle,
    Walk,
}
