/*
 * Chooses which Spine skeleton data and skin the SkeletonAnimation on the same object uses, and
 * saves both names as two separator-joined tokens. Awake caches the component and warns if it is
 * set to initialise itself. Start then swaps in the data asset that SkeletonManager finds by name
 * and initialises the renderer once, so the named skeleton is built directly. UpdateSkin changes
 * the live skin and records its name for saving.
 */
using UnityEngine;
using System.Text;
using Spine.Unity;

public class CharacterSkeletonState : SerialisationBehaviour
{
    public string skeletonName;
    public string skinName;

    private SkeletonAnimation skelAnim;

    public override bool IsSingleInstance { get { return false; } }

    public override void GetSerialisedString(StringBuilder sb)
    {
        sb.Append(skeletonName);
        sb.Append(serialisationSeparator);
        sb.Append(skinName);
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        // Token order matches GetSerialisedString: skeleton name first, skin second.
        skeletonName = tokens[0];
        skinName = tokens[1];
    }

    void Awake()
    {
        skelAnim = GetComponent<SkeletonAnimation>();
        if (skelAnim == null)
        {
            Debug.LogError("CharacterSkeletonState used on GameObject without a SkeletonAnimation component");
            return;
        }

        if (skelAnim.initOnAwake)
        {
            Debug.LogError("CharacterSkeletonState used on a SkeletonRenderer that is set to init on Awake. This will result in inefficient memory usage.");
        }
    }

    public void UpdateSkin(string skin)
    {
        skinName = skin;
        // Call only after Start has run Initialize, which builds skelAnim.skeleton.
        skelAnim.skeleton.SetSkin(skinName);
    }

    public override void Start()
    {
        base.Start();
        if (!string.IsNullOrEmpty(skeletonName) && SkeletonManager.instance != null)
        {
            SkeletonDataAsset skel = SkeletonManager.instance.GetSkeletonData(skeletonName);
            if (skel != null)
            {
                skelAnim.skeletonDataAsset = skel;
                skelAnim.initialSkinName = skinName;
            }
            else
            {
                Debug.LogError("Failed to load skeleton named " + skeletonName + " in CharacterSkeletonState. Default skeleton for SkeletonAnimation will be used.");
            }
        }

        // Runs even when no name is set or the lookup fails, so in those cases the asset already
        // assigned to the component is used.
        skelAnim.Initialize(true);
    }
}
