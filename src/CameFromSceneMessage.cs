using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Carries, across a level load, which character left through which door of which scene.
/// CharacterManager reads it when the next scene starts and destroys it once a door matched.
/// </summary>
public class CameFromSceneMessage : MonoBehaviour
{
	public string activeCharacterName;
	public bool specificDoor;
	public string doorName;
	/// <summary>
	/// The scene being left.
	/// </summary>
	public string sceneName;

	static CameFromSceneMessage message;
	public static CameFromSceneMessage GetMessage()
	{
		return message;
	}

	/// <summary>
	/// An empty sceneName means the active scene, the one being left.
	/// </summary>
	public static void CreateMessage( string activeCharacterName, bool specificDoor, string doorName, string sceneName )
	{
		// An unused older message is replaced.
		if ( message != null )
		{
			Destroy( message.gameObject );
		}

		GameObject msgObject = new GameObject( "CameFromSceneMessage" );
		message = msgObject.AddComponent<CameFromSceneMessage>();

		message.activeCharacterName = activeCharacterName;
		message.specificDoor = specificDoor;
		message.doorName = doorName;
		message.sceneName = string.IsNullOrEmpty( sceneName ) ? SceneManager.GetActiveScene().name : sceneName;
		DontDestroyOnLoad( msgObject );
	}
}
