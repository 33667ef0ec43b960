// Stand-in for NGUI (TweenPosition): moves its transform's localPosition from `from` to `to` over duration while enabled, then disables itself.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float duration = 1f;

    private float factor;

    void Update()
    {
        factor = duration > 0f ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1f;
        transform.localPosition = Vector3.Lerp(from, to, factor);
        if (factor >= 1f)
        {
            enabled = false;
        }
    }
}
