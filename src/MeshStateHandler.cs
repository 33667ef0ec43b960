/*
 * Saves and restores whether the MeshRenderer on this object is shown, using one bool token.
 */
using UnityEngine;
using System.Text;

public class MeshStateHandler : SerialisationBehaviour
{
	public bool state = true;

	public override void Start()
	{
		base.Start();
		// Applies the state field to the renderer. DeserialiseTokens may have replaced the field's
		// value.
		SetState( state );
	}

	public void SetState( bool state )
	{
		this.state = state;
		MeshRenderer meshRenderer = GetComponent<MeshRenderer>();

		if ( meshRenderer != null )
		{
			meshRenderer.enabled = state;
		}
		else
		{
			// Logs the parent's name, so this branch needs the object to have a parent.
			Debug.Log( transform.parent.name + " cant find mesh renderer" );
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
