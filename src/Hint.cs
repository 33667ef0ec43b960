using UnityEngine;
using System.Text;

/// <summary>
/// A hint the story switches on and off. Shows hintObject while activated; the state is saved.
/// </summary>
public class Hint : SerialisationBehaviour
{
	public GameObject hintObject;
	public bool Activated { get; private set; }

	public override void Start()
	{
		base.Start();
		hintObject.SetActive( Activated );
	}

	public void Activate()
	{
		Activated = true;
		hintObject.SetActive( true );
	}

	public void Deactivate()
	{
		Activated = false;
		hintObject.SetActive( false );
	}

	#region Serialisation
	public override bool IsSingleInstance { get { return false; } }

	protected override void DeserialiseTokens( string[] tokens )
	{
		Activated = SerialisationUtility.DeserialiseBool( tokens[0] );
	}

	public override void GetSerialisedString( StringBuilder sb )
	{
		sb.Append( SerialisationUtility.Serialise( Activated ) );
	}
	#endregion
}
