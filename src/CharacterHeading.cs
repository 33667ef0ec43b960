using UnityEngine;

/// <summary>
/// The direction a character or animal faces, one of 8 headings from Vector2.GetHeading:
/// 0 right, 1 down-right, 2 up-right, 3 up, 4 down (facing the camera), 5 down-left, 6 left,
/// 7 up-left. The body is mirrored by the left/right part of the heading.
/// </summary>
public class CharacterHeading : MonoBehaviour
{
    public enum HorizontalHeading
    {
        Left,
        Right
    }

    /// <summary>
    /// The transform mirrored by flipBody; defaults to the SpineBodyAnimator's object below.
    /// Art faces right at a positive x scale.
    /// </summary>
    public Transform body;

    public int heading = 4;
    /// <summary>
    /// The heading last applied to the body by flipBody.
    /// </summary>
    public int cachedHeading = 4;
    public HorizontalHeading horizontalHeading = HorizontalHeading.Right;

    public event System.Action onHeadingChanged;

    private FrontBackHead frontBackHead;

    void Awake()
    {
        if (body == null)
        {
            SpineBodyAnimator bodyAnimator = GetComponentInChildren<SpineBodyAnimator>();
            if (bodyAnimator != null)
            {
                body = bodyAnimator.transform;
            }
        }
        frontBackHead = GetComponentInChildren<FrontBackHead>();
    }

    /// <summary>
    /// Straight up or down (3, 4) keeps the previous left/right facing.
    /// </summary>
    public void SetHeading(int newHeading)
    {
        if (newHeading == 0 || newHeading == 1 || newHeading == 2)
        {
            horizontalHeading = HorizontalHeading.Right;
        }
        else if (newHeading >= 5)
        {
            horizontalHeading = HorizontalHeading.Left;
        }

        if (newHeading != heading)
        {
            heading = newHeading;
            if (onHeadingChanged != null)
            {
                onHeadingChanged();
            }
        }
    }

    void LateUpdate()
    {
        if (cachedHeading != heading)
        {
            flipBody();
        }
    }

    /// <summary>
    /// Applies the heading now: mirrors the body and reorders the head layers.
    /// </summary>
    public void flipBody()
    {
        cachedHeading = heading;
        bool flipped = horizontalHeading == HorizontalHeading.Left;
        if (body != null)
        {
            Vector3 scale = body.localScale;
            scale.x = flipped ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
            body.localScale = scale;
        }
        if (frontBackHead != null && frontBackHead.talkHead != null)
        {
            frontBackHead.swapHeadZ(flipped);
        }
    }
}
