/*
 * Keeps the list of save slots in PlayerPrefs, recording each slot's name, progress, last level
 * and last-used time, and loads a slot's last level. Awake reads the list, or creates four empty
 * slots if nothing is stored. It then carries out any pending ResetSaveGameMessage. Writes happen
 * on Save, on SerialiseAndDestroy and on application quit, but only after LoadGame has run in this
 * session.
 */
using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

public class SaveGameInfoHandler : MonoBehaviour
{
	//Statics
	public static SaveGameInfoHandler instance { get; private set; }

	const string saveGameCountKey = "saveGameCount";
	const string newSaveGameName = "UnusedSaveGame";
	const string saveGameInfosKey = "SaveGameInfos";
	public const int creditsSaveGameIndex = 3;
	const int saveGamesCount = 4;
	public const string currentSaveGameInfoNameKey = "";
	const char infoSeperator = '|';

	//Fields
	bool hasBeenUsed;
	/// <summary>
	/// Records are separated by '|' and fields by '#', in the order name, progress, last level,
	/// last-used time. Numbers and dates use the invariant culture.
	/// </summary>
	public List<SaveGameInfo> saveGameInfos { get; private set; }
	SaveGameInfo currentLoadedGame { get; set; }
	public bool hasCurrentSaveGame { get { return currentLoadedGame != null; } }

	public string startSceneName = "BertramWifeRoom";

	protected char tokenSeperator = '#';

	public string currentLoadedLevel
	{
		set
		{
			// Requires a loaded game. Otherwise currentLoadedGame is null.
			currentLoadedGame.lastLevel = value;
		}
	}

	public float currentProgress { set { currentLoadedGame.progress = value; } }

	void Awake()
	{
		instance = this;
		saveGameInfos = new List<SaveGameInfo>();
		Deserialise();
		DontDestroyOnLoad( gameObject );

		// Reset the save game if a message has been sent to do so
		ResetSaveGameMessage resetMsg = ResetSaveGameMessage.GetMessage();
		if ( resetMsg != null )
		{
			print( "message ResetSaveGame");
			ResetSaveGame( resetMsg.saveGameKey );
			Destroy( resetMsg.gameObject );
			// Reset the current save game index
			PlayerPrefs.SetString( currentSaveGameInfoNameKey, string.Empty );
		}
	}

	public void ResetSaveGame( int index )
	{
		SaveGameInfo newInfo = saveGameInfos[index];
		// Keeps the slot's name but sets its progress to -1 and its level to the start scene. It
		// then clears the PlayerPrefs entry stored under that name.
		newInfo = new SaveGameInfo( newInfo.name, -1, startSceneName, DateTime.Now );
		PlayerPrefs.SetString( newInfo.name, string.Empty );
		saveGameInfos[index] = newInfo;
	}

	public void ResetSaveGame( string name )
	{
		SaveGameInfo newInfo = new SaveGameInfo( name, -1, startSceneName, DateTime.Now );
		PlayerPrefs.SetString( newInfo.name, string.Empty );
		// The slot is replaced in place, so its position in the list does not change.
		int index = saveGameInfos.FindIndex( ( SaveGameInfo s ) => s.name == name );
		saveGameInfos[index] = newInfo;
	}

	public void ResetAndLoadNewGame( int index )
	{
		// Slot names are built from the index, for example UnusedSaveGame2, matching the names
		// made in SetupNewSaveGames.
		string name = newSaveGameName + index;
		ResetSaveGame( name );
		LoadGame( name );
	}

	public static bool HasDefaultSaveGame()
	{
		return !string.IsNullOrEmpty( PlayerPrefs.GetString( currentSaveGameInfoNameKey ) );
	}

	public void SetupNewSaveGames()
	{
		for ( int i = 0; i < saveGamesCount; i++ )
		{
			string saveGameName = newSaveGameName + i;
			SaveGameInfo newInfo = new SaveGameInfo( saveGameName, -1, startSceneName, DateTime.Now );
			saveGameInfos.Add( newInfo );
		}
	}

	public void SerialiseAndDestroy()
	{
		Serialise();
		Destroy( gameObject );
	}

	public void Save()
	{
		Serialise();
	}

	void OnApplicationQuit()
	{
		Serialise();
	}

	void Deserialise()
	{
		string serialisedString = PlayerPrefs.GetString( saveGameInfosKey, string.Empty );

		if ( string.IsNullOrEmpty( serialisedString ) )
		{
			SetupNewSaveGames();
			return;
		}

		string[] infoStrings = serialisedString.Split( infoSeperator );

		foreach ( string infoString in infoStrings )
		{
			string[] tokens = infoString.Split( tokenSeperator );

			string name = tokens[0];
			float progress = float.Parse( tokens[1], CultureInfo.InvariantCulture );
			string lastLevel = tokens[2];
			DateTime lastUsed = DateTime.Parse( tokens[3], CultureInfo.InvariantCulture );

			saveGameInfos.Add( new SaveGameInfo( name, progress, lastLevel, lastUsed ) );
		}

		// Retrieve the current save game if possible
		if ( PlayerPrefs.HasKey( currentSaveGameInfoNameKey ) )
		{
			string currentSaveGameName = PlayerPrefs.GetString( currentSaveGameInfoNameKey );
			currentLoadedGame = saveGameInfos.Find( ( info ) => info.name == currentSaveGameName );
		}
	}

	void Serialise()
	{
		// Nothing is written until LoadGame has set hasBeenUsed.
		if ( !hasBeenUsed ) { return; }

		StringBuilder serialisedString = new StringBuilder();

		foreach ( SaveGameInfo info in saveGameInfos )
		{
			serialisedString.Append( info.name );
			serialisedString.Append( tokenSeperator );
			serialisedString.Append( info.progress.ToString( CultureInfo.InvariantCulture ) );
			serialisedString.Append( tokenSeperator );
			serialisedString.Append( info.lastLevel );
			serialisedString.Append( tokenSeperator );
			serialisedString.Append( info.lastUsed.ToString( CultureInfo.InvariantCulture ) );
			serialisedString.Append( infoSeperator );
		}
		if ( serialisedString.Length > 0 )
		{
			// Removes the trailing '|' left after the last record.
			serialisedString.Remove( serialisedString.Length - 1, 1 );
		}

		PlayerPrefs.SetString( saveGameInfosKey, serialisedString.ToString() );
		if ( currentLoadedGame != null )
		{
			PlayerPrefs.SetString( currentSaveGameInfoNameKey, currentLoadedGame.name );
		}
	}

	public void LoadCurrentGame()
	{
		LoadGame( currentLoadedGame.name );
	}

	public void LoadGame( string name )
	{
		hasBeenUsed = true;

		// If no slot has this name, currentLoadedGame keeps its previous value and that game's
		// last level is loaded.
		SaveGameInfo info = saveGameInfos.Find( ( SaveGameInfo s ) => s.name == name );
		if ( info != null )
		{
			currentLoadedGame = info;
			PlayerPrefs.SetString( "currentSaveGame", currentLoadedGame.name );
		}

		LevelLoadManager.LoadLevel( currentLoadedGame.lastLevel );
	}

	public class SaveGameInfo
	{
		public string name;
		public float progress;
		public string lastLevel;
		public DateTime lastUsed;

		public SaveGameInfo( string name, float progress, string lastLevel, DateTime lastUsed )
		{
			this.name = name;
			this.progress = progress;
			this.lastLevel = lastLevel;
			this.lastUsed = lastUsed;
		}
	}
}
