using UnityEngine;

/// <summary>
/// A tappable object that a story chain can wait on (OnModularClickConditionStoryEvent). Needs a
/// Collider2D that TouchManager picks; a tap raises onClick.
/// </summary>
public class OnClickContinueStoryChain : MonoBehaviour
{
	public event System.Action onClick;

	void OnTouchEnd( OnTapData data )
	{
		if ( onClick != null )
		{
			onClick();
		}
	}
}
