using UnityEngine;

/// <summary>
/// A popup made from a prefab: Activate puts a copy of the prefab under this object, Close (called by
/// the copy's close button, e.g. through SendMessageUpwards("Close")) removes it and calls back.
/// </summary>
public class PrefabPopup : MonoBehaviour
{
	public GameObject prefab;

	GameObject shown;
	System.Action onEnded;

	public void Activate( System.Action onEnded )
	{
		this.onEnded = onEnded;
		if ( shown == null )
		{
			shown = Instantiate( prefab );
			shown.transform.SetParent( transform );
		}
	}

	public void Close()
	{
		if ( shown != null )
		{
			Destroy( shown );
			shown = null;
		}

		System.Action callback = onEnded;
		onEnded = null;
		if ( callback != null )
		{
			callback();
		}
	}
}
