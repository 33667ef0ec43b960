using UnityEngine;

/// <summary>
/// Names the FrontBackHead whose head SpineHeadSwapStoryEvent hands between the Spine skeleton and
/// the sprite heads; usingUnityHead records that the sprite heads are shown.
/// </summary>
public class SpineEventHeadSwap : MonoBehaviour
{
    public FrontBackHead frontBackHead;
    public bool usingUnityHead;
}
