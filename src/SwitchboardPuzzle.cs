using UnityEngine;
using System.Text;

/// <summary>
/// The telegraph switchboard: one customer at a time is shown, and the story cycles through them.
/// SetEnabled switches the board's colliders so it only takes taps while enabled. The customer and
/// the enabled state are saved.
/// </summary>
public class SwitchboardPuzzle : SerialisationBehaviour
{
	public GameObject[] customers;
	public int currentCustomer;
	public bool puzzleEnabled = true;

	public override void Start()
	{
		base.Start();
		ShowCurrentCustomer();
		SetEnabled( puzzleEnabled );
	}

	public void cycleUpOneCustomer()
	{
		currentCustomer = ( currentCustomer + 1 ) % customers.Length;
		ShowCurrentCustomer();
	}

	public void cycleDownOneCustomer()
	{
		currentCustomer = ( currentCustomer + customers.Length - 1 ) % customers.Length;
		ShowCurrentCustomer();
	}

	public void SetEnabled( bool state )
	{
		puzzleEnabled = state;
		foreach ( Collider2D col in GetComponentsInChildren<Collider2D>() )
		{
			col.enabled = state;
		}
	}

	void ShowCurrentCustomer()
	{
		for ( int i = 0; i < customers.Length; i++ )
		{
			customers[i].SetActive( i == currentCustomer );
		}
	}

	#region Serialisation
	public override bool IsSingleInstance { get { return false; } }

	protected override void DeserialiseTokens( string[] tokens )
	{
		currentCustomer = SerialisationUtility.DeserialiseInt( tokens[0] );
		puzzleEnabled = SerialisationUtility.DeserialiseBool( tokens[1] );
	}

	public override void GetSerialisedString( StringBuilder sb )
	{
		sb.Append( currentCustomer );
		sb.Append( serialisationSeparator );
		sb.Append( SerialisationUtility.Serialise( puzzleEnabled ) );
	}
	#endregion
}
