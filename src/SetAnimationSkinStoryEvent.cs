/*
 * Applies a named skin through the CharacterSkinState found under the assigned skeleton animation
 * and ends the step at once, on entry or fast-forward alike.
 */
using UnityEngine;
using Spine.Unity;

public class SetAnimationSkinStoryEvent : StoryEvent
{
		public SkeletonAnimation skeletonAnimation;
		private CharacterSkinState characterSkinState;
		public string skin;

		public override string description {  get { return skeletonAnimation.name + " " + skin;}}
		public override void OnEventEnter ()
		{
				EndEvent ();
		}

		public override void OnFastForward ()
		{
				EndEvent ();
		}

		void EndEvent ()
		{
				characterSkinState = skeletonAnimation.GetComponentInChildren<CharacterSkinState> ();
				// With no CharacterSkinState below the skeleton, the skin is left as it is but the
				// step still ends.
				if (characterSkinState != null) {
						characterSkinState.UpdateSkin (skin);
				}
				manager.EndCurrentEvent (this);
		}
}
