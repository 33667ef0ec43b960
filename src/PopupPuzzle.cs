using UnityEngine;
using System.Text;

/// <summary>
/// A puzzle shown in a popup. The story sets visible and applies it with setPuzzleVisibility; the
/// puzzle itself calls SetCompleted when solved. Both flags are saved.
/// </summary>
public class PopupPuzzle : SerialisationBehaviour
{
	/// <summary>
	/// The object shown while the puzzle is visible.
	/// </summary>
	public GameObject puzzleObject;

	public bool visible { get; set; }
	public bool completed { get; private set; }

	public override void Start()
	{
		base.Start();
		setPuzzleVisibility();
	}

	public void setPuzzleVisibility()
	{
		puzzleObject.SetActive( visible );
	}

	public void SetCompleted()
	{
		completed = true;
	}

	#region Serialisation
	public override bool IsSingleInstance { get { return false; } }

	protected override void DeserialiseTokens( string[] tokens )
	{
		visible = SerialisationUtility.DeserialiseBool( tokens[0] );
		completed = SerialisationUtility.DeserialiseBool( tokens[1] );
	}

	public override void GetSerialisedString( StringBuilder sb )
	{
		sb.Append( SerialisationUtility.Serialise( visible ) );
		sb.Append( serialisationSeparator );
		sb.Append( SerialisationUtility.Serialise( completed ) );
	}
	#endregion
}
