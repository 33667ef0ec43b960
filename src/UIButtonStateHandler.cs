/*
 * Saves and restores one bool that shows or hides a UI button. It does this by turning the
 * button's UI2DSprite and BoxCollider on or off together.
 */
using UnityEngine;
using System.Text;

public class UIButtonStateHandler : SerialisationBehaviour
{
	public bool state = true;

	public override void Start()
	{
		base.Start();
		SetState( state );
	}

	public void SetState( bool state )
	{
		this.state = state;

		// Unlike the other handlers, this has no null checks, so both components must be present.
		GetComponent<UI2DSprite>().enabled = state;

		GetComponent<BoxCollider>().enabled = state;
	}

	#region Serialisation
	public override bool IsSingleInstance { get { return false; } }

	protected override void DeserialiseTokens( string[] tokens )
	{
		//State
		if ( !string.IsNullOrEmpty( tokens[0] ) )
		{
			state = SerialisationUtility.DeserialiseBool( tokens[0] );
		}
	}

	public override void GetSerialisedString( StringBuilder sb )
	{
		sb.Append( SerialisationUtility.Serialise( state ) );
	}
	#endregion
}
