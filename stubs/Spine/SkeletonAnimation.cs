// Stand-in for the Spine Unity runtime (spine-unity): SkeletonAnimation, builds a Skeleton and an AnimationState from its data asset and advances the state each frame.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public bool loop;
        /// <summary>When set, Awake calls Initialize(false).</summary>
        public bool initOnAwake = true;

        /// <summary>Null until Initialize has built them.</summary>
        public Spine.AnimationState state;
        public Skeleton skeleton;

        private bool valid;

        /// <summary>Initialises lazily, as spine-unity's getter does.</summary>
        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        void Awake()
        {
            if (initOnAwake)
            {
                Initialize(false);
            }
        }

        /// <summary>
        /// Rebuilds skeleton and state from skeletonDataAsset with initialSkinName (handlers on the old
        /// state are dropped). Without overwrite it does nothing once built.
        /// </summary>
        public void Initialize(bool overwrite)
        {
            if (valid && !overwrite)
            {
                return;
            }
            valid = false;
            skeleton = null;
            state = null;
            if (skeletonDataAsset == null)
            {
                return;
            }
            SkeletonData data = skeletonDataAsset.GetSkeletonData(false);
            if (data == null)
            {
                return;
            }
            valid = true;
            skeleton = new Skeleton(data);
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default")
            {
                skeleton.SetSkin(initialSkinName);
            }
            state = new Spine.AnimationState(data);
        }

        void Update()
        {
            if (valid)
            {
                state.Update(Time.deltaTime);
            }
        }
    }
}
