// Stand-in for NGUI (TweenPosition): moves its transform's localPosition from `from` to `to` over duration while enabled, then disables itself.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float duration = 1f;

    private float factor;
    private float direction = 1f;

    void Update()
    {
        factor = duration > 0f ? Mathf.Clamp01(factor + direction * Time.deltaTime / duration) : (direction > 0f ? 1f : 0f);
        transform.localPosition = Vector3.Lerp(from, to, factor);
        if ((direction > 0f && factor >= 1f) || (direction < 0f && factor <= 0f))
        {
            enabled = false;
        }
    }

    public void PlayForward()
    {
        direction = 1f;
        enabled = true;
    }

    public void PlayReverse()
    {
        direction = -1f;
        enabled = true;
    }
}
