/*
 * Plays Spine animations listed in SpineAnimations, either by name on the assigned spineAnimator
 * or from an AnimationEvent whose string names the target object, whose int indexes the list and
 * whose float sets looping.
 */
using UnityEngine;
using System.Linq;

public class AnimatorPlaySpineAnim : MonoBehaviour {

	public SpineBodyAnimator spineAnimator;

	[System.Serializable] 
	public class AnimToPlay 
	{
		public string AnimName;
		public bool loop;
	}

	public AnimToPlay[] SpineAnimations;
	
	bool loopAnim;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void DoSpineAnimation (string anim)
	{
		// Unknown names do nothing.
		AnimToPlay animEntry = SpineAnimations.FirstOrDefault(i => i.AnimName == anim);
		if(animEntry != null)
		{
            spineAnimator.animateCharacter(0, animEntry.AnimName, animEntry.loop);
		}
	}


	public void PlaySpineAnimator(AnimationEvent playSpine){
		string playObject = playSpine.stringParameter;
		int playAnimation = playSpine.intParameter;
		float playLoop = playSpine.floatParameter;
		SpineBodyAnimator spineBodyAnim = GameObject.Find(playObject).GetComponent<SpineBodyAnimator>();

		// Only 0 and 1 change loopAnim; other values reuse the previous setting, which starts as
		// false.
		if (playLoop == 0f){
			loopAnim = false;}
		if (playLoop == 1f){
			loopAnim = true;}

		string animationToPlay = GetComponent<AnimatorPlaySpineAnim>().SpineAnimations[playAnimation].AnimName;
        spineBodyAnim.animateCharacter(0, animationToPlay, loopAnim);


	}

}
