/// <summary>
/// Something a character does through its CharacterStateMachine. onDoneEvent is raised when it
/// completes, always at least one frame after it started.
/// </summary>
public abstract class CharacterAction
{
    public event System.Action onDoneEvent;

    protected Character character;
    private CharacterStateMachine stateMachine;

    protected CharacterAction(Character character)
    {
        this.character = character;
    }

    public void Run(CharacterStateMachine stateMachine)
    {
        this.stateMachine = stateMachine;
        OnRun();
    }

    protected abstract void OnRun();

    /// <summary>
    /// Called when another action replaces this one.
    /// </summary>
    public virtual void Stop()
    {
    }

    protected void RaiseDone()
    {
        if (stateMachine != null)
        {
            stateMachine.ActionDone(this);
        }
        if (onDoneEvent != null)
        {
            onDoneEvent();
        }
    }
}
