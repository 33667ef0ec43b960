/*
 * Saves and restores whether the ParticleSystem on this object is playing, using one bool token.
 */
using UnityEngine;
using System.Text;

public class ParticleStateHandler : SerialisationBehaviour
{
	public bool state = false;

	public override void Start()
	{
		base.Start();
		// Starts or stops the particles according to the state field, which DeserialiseTokens may
		// have restored.
		SetState( state );
	}

	public void SetState( bool state )
	{
		this.state = state;
		ParticleSystem particleSystem = GetComponent<ParticleSystem>();
		if ( particleSystem != null )
		{
			if ( state )
			{
				particleSystem.Play();
			}
			if ( !state )
			{
				particleSystem.Stop();
			}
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
