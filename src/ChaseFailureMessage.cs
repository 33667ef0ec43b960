using UnityEngine;

/// <summary>
/// Carries the number of failed chase attempts across the reload of the chase level.
/// ChaseProgressManager reads it in Start and destroys it.
/// </summary>
public class ChaseFailureMessage : MonoBehaviour
{
	public int timesFailed;

	static ChaseFailureMessage message;
	public static ChaseFailureMessage GetMessage()
	{
		return message;
	}

	public static void CreateMessage( int timesFailed )
	{
		GameObject msgObject = new GameObject( "ChaseFailureMessage" );
		message = msgObject.AddComponent<ChaseFailureMessage>();

		message.timesFailed = timesFailed;
		DontDestroyOnLoad( msgObject );
	}
}
