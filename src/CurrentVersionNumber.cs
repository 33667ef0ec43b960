/*
 * Holds the version string as one shared, read-only static value.
 */
using UnityEngine;

public static class CurrentVersionNumber
{
	public static readonly string version = "1.4.1";
}
