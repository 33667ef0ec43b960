using UnityEngine;
using System.Text;

/// <summary>
/// A cable of the switchboard; the story decides whether it can be grabbed. The flag is saved.
/// </summary>
public class telegramCable : SerialisationBehaviour
{
	public bool canBeGrabbed = true;

	#region Serialisation
	public override bool IsSingleInstance { get { return false; } }

	protected override void DeserialiseTokens( string[] tokens )
	{
		canBeGrabbed = SerialisationUtility.DeserialiseBool( tokens[0] );
	}

	public override void GetSerialisedString( StringBuilder sb )
	{
		sb.Append( SerialisationUtility.Serialise( canBeGrabbed ) );
	}
	#endregion
}
