/*
 * Plays one of several SoundSources by array index; the index must be in range.
 */
using UnityEngine;

public class SoundSourceTrigger : MonoBehaviour
{
    public SoundSource[] sources;
    public void PlaySoundSource(int index)
    {
        sources[index].PlaySound();
    }
}
