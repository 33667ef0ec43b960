/*
 * Each time an object tagged tagToTriggerOn enters this trigger, plays clipToPlay on
 * spriteAnimator using the clip's name and length.
 */
using UnityEngine;

public class ChaseTriggerAnimation : MonoBehaviour
{
    public string tagToTriggerOn = "Geoff";
    public SpriteAnimator spriteAnimator;
    public AnimationClip clipToPlay;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == tagToTriggerOn)
        {
            spriteAnimator.Play(clipToPlay.name, clipToPlay.length, false, 0);
        }
    }
}
