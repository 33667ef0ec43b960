/*
 * Saves and restores one bool that turns both the SpriteRenderer and any 2D collider on this
 * object on or off together. Hiding the sprite therefore also stops it from receiving 2D
 * collisions.
 */
using UnityEngine;
using System.Text;

public class SpriteStateHandler : SerialisationBehaviour
{
	public bool state = true;

	public override void Start()
	{
		base.Start();
		// Applies the state field to both the renderer and the collider. DeserialiseTokens may
		// have restored the field's value.
		SetState( state );
	}

	public void SetState( bool state )
	{
		this.state = state;
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if ( spriteRenderer != null )
		{
			spriteRenderer.enabled = state;
		}

		if ( GetComponent<Collider2D>() != null )
		{
			GetComponent<Collider2D>().enabled = state;
		}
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
