/*
 * Subscribes to the event stream of the Spine skeleton under the parent Character and plays a
 * random clip at this object's position for each "footstep" event. hookedState remembers the
 * subscribed state so that Unhook detaches from exactly that one.
 */
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Plays a random footstep clip on each "footstep" event of the character's Spine body. Turning
/// it off and on again hooks the skeleton afresh.
/// </summary>
public class FootstepContainer : MonoBehaviour
{
    public AudioClip[] footstepClips = new AudioClip[0];
    public float volume = 1f;

    private Spine.AnimationState hookedState;
    /// <summary>
    /// The first OnEnable comes before Start, so the first hook is left to Start.
    /// </summary>
    private bool started;

    void Start()
    {
        started = true;
        Hook();
    }

    void OnEnable()
    {
        if (started)
        {
            Hook();
        }
    }

    void OnDisable()
    {
        Unhook();
    }

    private void Hook()
    {
        // Unhooks first, so hooking again never subscribes twice.
        Unhook();
        Character character = GetComponentInParent<Character>();
        SkeletonAnimation skeleton = character != null ? character.GetComponentInChildren<SkeletonAnimation>() : null;
        if (skeleton != null && skeleton.state != null)
        {
            hookedState = skeleton.state;
            hookedState.Event += OnEvent;
        }
    }

    private void Unhook()
    {
        if (hookedState != null)
        {
            hookedState.Event -= OnEvent;
            hookedState = null;
        }
    }

    private void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.name == "footstep" && footstepClips.Length > 0)
        {
            // The integer Random.Range excludes its maximum, so the index stays within the array.
            AudioPool.PlayAudio(footstepClips[Random.Range(0, footstepClips.Length)], transform.position, volume);
        }
    }
}
