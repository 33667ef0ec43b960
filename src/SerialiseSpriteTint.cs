/*
 * Saves the colour of this object's SpriteRenderer as one token and applies it directly when the
 * token is read back.
 */
using UnityEngine;
using System.Text;

[RequireComponent( typeof( SpriteRenderer ) )]
public class SerialiseSpriteTint : SerialisationBehaviour
{
	#region Serialisation
	public override bool IsSingleInstance { get { return false; } }

	protected override void DeserialiseTokens( string[] tokens )
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		// Unlike the state handlers, there is no check for an empty token before it is parsed.
		spriteRenderer.color = SerialisationUtility.DeserialiseColor( tokens[0] );
	}

	public override void GetSerialisedString( StringBuilder sb )
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		sb.Append( SerialisationUtility.Serialise( spriteRenderer.color ) );
	}
	#endregion
}
