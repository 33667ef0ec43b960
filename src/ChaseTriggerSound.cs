/*
 * Plays soundSource's sound each time an object with the configured tag enters this trigger.
 */
using UnityEngine;

public class ChaseTriggerSound : MonoBehaviour
{
    public string tagToTriggerOn;
    public SoundSource soundSource;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(tagToTriggerOn))
        {
            soundSource.PlaySound();
        }
    }

}
