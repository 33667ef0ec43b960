using UnityEngine;
using System.Text;

/// <summary>
/// A close-up shown over the scene. Activate shows this object; Close (called by the popup's close
/// button) hides it, calls the Activate callback and raises OnInspectEnded. The open state is saved,
/// so a popup open in a save is open again after loading; it has no callback then, so its owner
/// hooks OnInspectEnded instead. The object hides itself in Start unless restored open.
/// </summary>
public class InspectPopup : SerialisationBehaviour
{
	/// <summary>
	/// Raised once on the next close; listeners are dropped after it.
	/// </summary>
	public event System.Action OnInspectEnded;

	bool open;
	System.Action onEnded;

	public override void Start()
	{
		base.Start();
		gameObject.SetActive( open );
	}

	public void Activate( System.Action onEnded )
	{
		this.onEnded = onEnded;
		open = true;
		gameObject.SetActive( true );
	}

	public void Close()
	{
		open = false;
		gameObject.SetActive( false );

		System.Action callback = onEnded;
		System.Action ended = OnInspectEnded;
		onEnded = null;
		OnInspectEnded = null;

		if ( callback != null )
		{
			callback();
		}
		if ( ended != null )
		{
			ended();
		}
	}

	#region Serialisation
	public override bool IsSingleInstance { get { return false; } }

	protected override void DeserialiseTokens( string[] tokens )
	{
		open = SerialisationUtility.DeserialiseBool( tokens[0] );
	}

	public override void GetSerialisedString( StringBuilder sb )
	{
		sb.Append( SerialisationUtility.Serialise( open ) );
	}
	#endregion
}
