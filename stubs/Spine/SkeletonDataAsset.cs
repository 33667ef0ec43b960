// Stand-in for the Spine Unity runtime (spine-unity): SkeletonDataAsset, an asset holding placeholder SkeletonData made in code.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        /// <summary>The placeholder data; the real asset parses it from exported files.</summary>
        public SkeletonData skeletonData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            return skeletonData;
        }

        /// <summary>
        /// Makes an asset named after the data, e.g.
        /// SkeletonDataAsset.Create(new SkeletonData("Bertram", new[] { "default", "coat" }, new Animation("walk", 1f, ("footstep", 0.5f)))).
        /// </summary>
        public static SkeletonDataAsset Create(SkeletonData data)
        {
            SkeletonDataAsset asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            asset.name = data.name;
            asset.skeletonData = data;
            return asset;
        }
    }
}
