using UnityEngine;
using System.Globalization;

/// <summary>
/// Turns values into single save tokens and back. Numbers use the invariant culture; the parts of
/// a vector or colour are joined by ';' so they never contain the token separator '%'.
/// </summary>
public static class SerialisationUtility
{
	const char partSeparator = ';';

	public static string Serialise( bool value )
	{
		return value ? "True" : "False";
	}

	public static string Serialise( float value )
	{
		return value.ToString( "R", CultureInfo.InvariantCulture );
	}

	public static string Serialise( Vector2 value )
	{
		return Serialise( value.x ) + partSeparator + Serialise( value.y );
	}

	public static string Serialise( Color value )
	{
		return Serialise( value.r ) + partSeparator + Serialise( value.g ) + partSeparator + Serialise( value.b ) + partSeparator + Serialise( value.a );
	}

	/// <summary>
	/// "True" in any case is true; anything else, the empty string included, is false.
	/// </summary>
	public static bool DeserialiseBool( string token )
	{
		return string.Equals( token, "True", System.StringComparison.OrdinalIgnoreCase );
	}

	public static float DeserialiseFloat( string token )
	{
		return float.Parse( token, CultureInfo.InvariantCulture );
	}

	public static int DeserialiseInt( string token )
	{
		return int.Parse( token, CultureInfo.InvariantCulture );
	}

	public static Vector2 DeserialiseVector2( string token )
	{
		string[] parts = token.Split( partSeparator );
		return new Vector2( DeserialiseFloat( parts[0] ), DeserialiseFloat( parts[1] ) );
	}

	public static Color DeserialiseColor( string token )
	{
		string[] parts = token.Split( partSeparator );
		return new Color( DeserialiseFloat( parts[0] ), DeserialiseFloat( parts[1] ), DeserialiseFloat( parts[2] ), DeserialiseFloat( parts[3] ) );
	}
}
