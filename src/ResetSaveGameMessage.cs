/*
 * Carries the key of the current save game across a scene load, so that SaveGameInfoHandler.Awake
 * can reset that save.
 */
using UnityEngine;

public class ResetSaveGameMessage : MonoBehaviour
{
	public string saveGameKey { get; private set; }

	static ResetSaveGameMessage message;
	public static ResetSaveGameMessage GetMessage()
	{
		return message;
	}

	public static void CreateMessage()
	{
		// No message is created when there is no SerialisationManager, so GetMessage keeps
		// returning whatever it held before.
		if ( SerialisationManager.instance == null )
		{
			return;
		}

		GameObject msgObject = new GameObject( "ResetSaveGameMessage" );
		message = msgObject.AddComponent<ResetSaveGameMessage>();

		message.saveGameKey = SerialisationManager.instance.currentSaveGameKey;
		DontDestroyOnLoad( msgObject );
	}
}
