using UnityEngine;

/// <summary>
/// The one manager of a sewer maze scene: decides which doors can be used and says the line for a
/// door that cannot be reached.
/// </summary>
public class SewerMazeDoorManager : MonoBehaviour
{
	public Dialogue cantReachDoorDialogue;

	/// <summary>
	/// The listed doors become accessible, every other door in the scene inaccessible.
	/// </summary>
	public void UpdateAccessibleInteractions( SewerMazeDoorInteraction[] accessibleInteractions )
	{
		SewerMazeDoorInteraction[] doors = (SewerMazeDoorInteraction[])FindObjectsOfType( typeof( SewerMazeDoorInteraction ) );
		foreach ( SewerMazeDoorInteraction door in doors )
		{
			door.SetAccessible( System.Array.IndexOf( accessibleInteractions, door ) >= 0 );
		}
	}

	public void PlayCantReachDoorDialogue( Character character )
	{
		character.RunDialogue( cantReachDoorDialogue );
	}
}
