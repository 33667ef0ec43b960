using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Keeps the level data of the current save slot: one string per SerialisationBehaviour, all
/// stored together in PlayerPrefs under the slot's name. The slot's name is read from
/// PlayerPrefs "currentSaveGame" (written by SaveGameInfoHandler.LoadGame). Placed in every level;
/// the first one survives level loads and a later one removes itself.
/// </summary>
public class SerialisationManager : MonoBehaviour
{
	public static SerialisationManager instance { get; private set; }

	const string currentSaveGameNameKey = "currentSaveGame";
	// Neither can occur in a key or a saved value.
	const char entrySeparator = '\u001e';
	const char keyValueSeparator = '\u001f';

	/// <summary>
	/// The save slot's name. Empty when no slot was chosen: the data then lives only in memory.
	/// </summary>
	public string currentSaveGameKey { get; private set; }

	Dictionary<string, string> data = new Dictionary<string, string>();
	List<SerialisationBehaviour> behaviours = new List<SerialisationBehaviour>();
	List<string> keys = new List<string>();

	void Awake()
	{
		// A scene with a save manager is a level to continue from (menus have none).
		if ( SaveGameInfoHandler.instance != null && SaveGameInfoHandler.instance.hasCurrentSaveGame )
		{
			SaveGameInfoHandler.instance.currentLoadedLevel = SceneManager.GetActiveScene().name;
			SaveGameInfoHandler.instance.Save();
		}

		if ( instance != null && instance != this )
		{
			Object.Destroy( this );
			return;
		}

		instance = this;
		DontDestroyOnLoad( gameObject );

		ReadSlot();
	}

	/// <summary>
	/// Follows the slot in PlayerPrefs "currentSaveGame" and reads its data; without a slot the data
	/// in memory is kept.
	/// </summary>
	void ReadSlot()
	{
		currentSaveGameKey = PlayerPrefs.GetString( currentSaveGameNameKey, string.Empty );
		if ( currentSaveGameKey.Length > 0 )
		{
			LoadFile();
		}
	}

	/// <summary>
	/// Registers a behaviour for saving and returns the data saved for it, or null if none was.
	/// </summary>
	public string Register( SerialisationBehaviour behaviour )
	{
		string key = GetKey( behaviour );
		int index = behaviours.IndexOf( behaviour );
		if ( index < 0 )
		{
			behaviours.Add( behaviour );
			keys.Add( key );
		}
		else
		{
			keys[index] = key;
		}

		string saved;
		return data.TryGetValue( key, out saved ) ? saved : null;
	}

	/// <summary>
	/// Snapshots every registered behaviour that still exists into the stored data, then saves it.
	/// Entries of behaviours not present (other scenes, objects never started) are kept.
	/// </summary>
	public void UpdateSaveData()
	{
		// The menu may have chosen or reset a slot since this manager last saved: the stored slot wins.
		ReadSlot();
		for ( int i = behaviours.Count - 1; i >= 0; i-- )
		{
			if ( behaviours[i] == null )
			{
				behaviours.RemoveAt( i );
				keys.RemoveAt( i );
				continue;
			}

			StringBuilder sb = new StringBuilder();
			behaviours[i].GetSerialisedString( sb );
			data[keys[i]] = sb.ToString();
		}

		SaveFile();
	}

	/// <summary>
	/// Writes the stored data, as it is, to the current slot.
	/// </summary>
	public void SaveFile()
	{
		if ( string.IsNullOrEmpty( currentSaveGameKey ) )
		{
			return;
		}

		StringBuilder sb = new StringBuilder();
		foreach ( KeyValuePair<string, string> entry in data )
		{
			sb.Append( entry.Key );
			sb.Append( keyValueSeparator );
			sb.Append( entry.Value );
			sb.Append( entrySeparator );
		}
		PlayerPrefs.SetString( currentSaveGameKey, sb.ToString() );
	}

	public void Destroy()
	{
		instance = null;
		Object.Destroy( gameObject );
	}

	void LoadFile()
	{
		data.Clear();
		if ( string.IsNullOrEmpty( currentSaveGameKey ) )
		{
			return;
		}

		string file = PlayerPrefs.GetString( currentSaveGameKey, string.Empty );
		foreach ( string entry in file.Split( entrySeparator ) )
		{
			int split = entry.IndexOf( keyValueSeparator );
			if ( split >= 0 )
			{
				data[entry.Substring( 0, split )] = entry.Substring( split + 1 );
			}
		}
	}

	/// <summary>
	/// Single-instance behaviours: the type name. Others: scene, hierarchy path with sibling
	/// indices, type, and the index among components of that type on the object.
	/// </summary>
	static string GetKey( SerialisationBehaviour behaviour )
	{
		System.Type type = behaviour.GetType();
		if ( behaviour.IsSingleInstance )
		{
			return type.Name;
		}

		string path = string.Empty;
		for ( Transform t = behaviour.transform; t != null; t = t.parent )
		{
			path = "/" + t.name + "[" + GetSiblingIndex( t ) + "]" + path;
		}

		int sameType = 0;
		foreach ( SerialisationBehaviour other in behaviour.GetComponents<SerialisationBehaviour>() )
		{
			if ( other == behaviour )
			{
				break;
			}
			if ( other.GetType() == type )
			{
				sameType++;
			}
		}

		return SceneManager.GetActiveScene().name + path + ":" + type.Name + "#" + sameType;
	}

	static int GetSiblingIndex( Transform t )
	{
		int index = 0;
		if ( t.parent != null )
		{
			foreach ( Transform sibling in t.parent )
			{
				if ( sibling == t )
				{
					break;
				}
				index++;
			}
		}
		return index;
	}
}
