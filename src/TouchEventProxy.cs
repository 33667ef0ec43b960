using UnityEngine;

//Message sending proxy that forwards touch end events to a target
public class TouchEventProxy : MonoBehaviour
{
    public GameObject target;

    /// <summary>
    /// SendMessageUpwards only reaches ancestors, so this relays the end event to an unrelated
    /// object.
    /// </summary>
    public void OnTouchEnd(OnTapData data)
    {
        target.SendMessage("OnTouchEnd",data);
    }
}
