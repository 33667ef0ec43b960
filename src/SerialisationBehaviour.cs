using UnityEngine;
using System.Text;

/// <summary>
/// Base of every component that keeps state in the save game. base.Start restores the saved state
/// (if any was saved for this behaviour) and registers it with the SerialisationManager, so a
/// subclass that skips base.Start is neither restored nor saved. Nothing happens without a manager.
/// </summary>
public abstract class SerialisationBehaviour : MonoBehaviour
{
	/// <summary>
	/// Separates the tokens of one behaviour's saved string.
	/// </summary>
	public const char serialisationSeparator = '%';

	public virtual void Start()
	{
		if ( SerialisationManager.instance == null )
		{
			return;
		}

		string saved = SerialisationManager.instance.Register( this );
		if ( saved != null )
		{
			DeserialiseTokens( saved.Split( serialisationSeparator ) );
		}
	}

	protected abstract void DeserialiseTokens( string[] tokens );

	public abstract void GetSerialisedString( StringBuilder sb );

	/// <summary>
	/// True: one entry keyed by type, shared by every scene. False: keyed by scene and object.
	/// </summary>
	public abstract bool IsSingleInstance { get; }
}
