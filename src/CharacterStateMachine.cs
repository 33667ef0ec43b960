/// <summary>
/// Runs one CharacterAction at a time for a character; a new action replaces the current one.
/// </summary>
public class CharacterStateMachine
{
    private Character character;

    public CharacterAction currentAction { get; private set; }

    public CharacterStateMachine(Character character)
    {
        this.character = character;
    }

    /// <summary>
    /// Stops the current action and starts this one. Running the current action again does
    /// nothing, so a walk is not restarted and its onDoneEvent is raised once.
    /// </summary>
    public void RunAction(CharacterAction action)
    {
        if (action == currentAction)
        {
            return;
        }
        CharacterAction previous = currentAction;
        currentAction = action;
        if (previous != null)
        {
            previous.Stop();
        }
        action.Run(this);
    }

    /// <summary>
    /// Called by an action as it completes, before its onDoneEvent listeners run.
    /// </summary>
    public void ActionDone(CharacterAction action)
    {
        if (currentAction == action)
        {
            currentAction = null;
        }
    }
}
