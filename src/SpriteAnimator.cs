using UnityEngine;

/// <summary>
/// Plays a named sprite clip of a given length, looping or once, and keeps the current clip and
/// its time.
/// </summary>
public class SpriteAnimator : MonoBehaviour
{
    public string currentClip { get; private set; }
    public float clipLength { get; private set; }
    public bool loop { get; private set; }
    public float time { get; private set; }
    public bool isPlaying { get; private set; }

    public void Play(string clipName, float length, bool loop, float startTime)
    {
        currentClip = clipName;
        clipLength = length;
        this.loop = loop;
        time = startTime;
        isPlaying = true;
    }

    public void Stop()
    {
        isPlaying = false;
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }
        time += Time.deltaTime;
        if (time >= clipLength)
        {
            if (loop && clipLength > 0)
            {
                time %= clipLength;
            }
            else
            {
                time = clipLength;
                isPlaying = false;
            }
        }
    }
}
