using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Every level change of the game goes through here: the level being left is saved first. The
/// iris transition arguments are accepted for the callers; nothing is drawn.
/// </summary>
public static class LevelLoadManager
{
	public static void LoadLevel( string levelName )
	{
		LoadLevel( levelName, false );
	}

	public static void LoadLevel( string levelName, bool hideIris )
	{
		LoadLevel( levelName, Vector3.zero, hideIris );
	}

	public static void LoadLevel( string levelName, Vector3 irisScreenPos, bool hideIris )
	{
		if ( SerialisationManager.instance != null )
		{
			SerialisationManager.instance.UpdateSaveData();
		}

		SceneManager.LoadScene( levelName );
	}
}
