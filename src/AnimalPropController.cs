/*
 * Runs a small priority state machine for an animal prop, picking among its AnimalPropState
 * components. Start enters the first entry of states, then a coroutine polls every state on a
 * fixed interval. The last state in the array whose StateIsActive is true becomes current.
 * ChangeState runs the exit, notify and enter steps in that order.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class AnimalPropController : MonoBehaviour
{
	#region Fields

	/// <summary>
	/// Raised from ChangeState with the new state, after the old state's OnStateExit and before the
	/// new state's OnStateEnter.
	/// </summary>
	public System.Action<AnimalPropState> onStateChanged;
	/// <summary>
	/// Order matters, because later entries win over earlier ones. The first entry is entered at
	/// Start without going through ChangeState, so onStateChanged does not fire for it.
	/// </summary>
	public AnimalPropState[] states;

	AnimalPropState currentState;

	public float timeBetweenPriorityChecks = 0.1f;

	#endregion

	void Start()
	{
		currentState = states[0];
		currentState.OnStateEnter();

		StartCoroutine( RunningPriorityCheck() );
	}

	public void ChangeState( AnimalPropState state )
	{
		currentState.OnStateExit();
		currentState = state;
		if ( onStateChanged != null )
		{
			onStateChanged( state );
		}
		state.OnStateEnter();
	}

	void CheckPriority()
	{
		// Every active state overwrites newState in turn, so the last active entry is chosen. If
		// none are active, the current state stays.
		AnimalPropState newState = currentState;
		foreach ( AnimalPropState state in states )
		{
			if ( state.StateIsActive )
			{
				newState = state;
			}
		}

		if ( currentState != newState )
		{
			ChangeState( newState );
		}
	}

	IEnumerator RunningPriorityCheck()
	{
		yield return 0;
		// Waits a random time in [0, timeBetweenPriorityChecks) before the first check. Several
		// props with the same interval then poll at different moments.
		yield return new WaitForSeconds( Random.Range( 0, timeBetweenPriorityChecks ) );
		while ( true )
		{
			CheckPriority();
			yield return new WaitForSeconds( timeBetweenPriorityChecks );
		}
	}
}
