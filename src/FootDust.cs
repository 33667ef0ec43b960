/*
 * Plays a particle burst whenever the character's Spine animation fires a "footstep" event. Start
 * finds the child particle system and the SkeletonAnimation under the parent, then subscribes to
 * its event stream; OnDestroy unsubscribes.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class FootDust : MonoBehaviour
{
    private SkeletonAnimation skelAnim;
    private ParticleSystem footParticles;

    public FloorTexture floorTexture;

    public enum FloorTexture
    {
        Default,
        Stone,
        Wood,
        Carpet,
        Mud
    }

    // Use this for initialization
    void Start ()
    {
        footParticles = transform.GetComponentInChildren<ParticleSystem>();
        // Searches from the parent, so the skeleton can be a sibling or the parent itself.
        skelAnim = transform.parent.GetComponentInChildren<SkeletonAnimation>();
    skelAnim.state.Event += OnEvent;
    }

    void OnDestroy()
    {
        if (skelAnim != null)
        {
            // Removing the handler stops the animation state from calling into this destroyed
            // component.
            skelAnim.state.Event -= OnEvent;
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

	public void OnEvent(AnimationState state, int trackIndex, Spine.Event e)
    {
       if (e.Data.name == "footstep")
       {
          doFootParticles();
       }
	}

    public void doFootParticles()
    {
      Debug.Log("pre foot splat");
      footParticles.Play();
      Debug.Log("foot splat");
    }
}
