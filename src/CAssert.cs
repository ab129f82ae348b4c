/*
 * Logs a failed check as an error, then pauses the Unity editor.
 */
using UnityEngine;

public static class CAssert
{
	public static void Assert( bool condition, string message )
	{
		if ( !condition )
		{
			Debug.LogError( "Assert failed: " + message );
			Debug.Break();
		}
	}
}
