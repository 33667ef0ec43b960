/*
 * Counts the first time a pigeon flock is startled in each scene. It does this by hooking the
 * animal controller's state-change callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PigeonProp : MonoBehaviour
{
	void Awake()
	{//Catch on state changed
		AnimalPropController controller = GetComponent<AnimalPropController>();
		// Assigns the callback instead of adding to it, so any handler that was set earlier is
		// replaced.
		controller.onStateChanged = OnChangeState;
	}

	void OnChangeState( AnimalPropState propState )
	{
		AnimalPropController controller = GetComponent<AnimalPropController>();
		// Clears the callback on the first state change of any kind, so later changes are never
		// seen.
		controller.onStateChanged = null;//turn off callback
		if ( propState is AnimalPropStartledState )
		{
			// The token name includes the scene, so the counter is increased at most once per
			// scene.
			string tokenName = "pigeonsKicked_" + SceneManager.GetActiveScene().name;
			if ( !TokenManager.instance.HasToken( tokenName ) )
			{
				print( "Added pigeon kicked token : " + tokenName );
				TokenManager.instance.AddToken( tokenName );
				CounterManager.instance.UpdateCounter( "Pigeon Flocks Kicked" );
			}
		}
	}
}
