/*
 * Applies a saved Spine skin name to the SkeletonAnimation on the same object and saves it as a
 * single token. Start reapplies currentSkin once the skeleton exists. UpdateSkin sets the skin
 * first and records the name after.
 */
using UnityEngine;
using System.Text;
using Spine.Unity;

public class CharacterSkinState : SerialisationBehaviour
{
    private SkeletonAnimation skeletonAnim;
    public string currentSkin;

    void Awake()
    {
        skeletonAnim = GetComponent<SkeletonAnimation>();

        if(skeletonAnim == null)
        {
            Debug.LogError("CharacterSkinState used on GameObject without a SkeletonAnimation component");
        }
    }

    public override void Start()
    {
        base.Start();
        // Skipped when the skeleton is not yet built, so currentSkin stays unapplied until
        // UpdateSkin is called.
        if (skeletonAnim != null && skeletonAnim.skeleton != null)
        {
            UpdateSkin(currentSkin);
        }
    }

    public void UpdateSkin(string newSkin)
    {
        skeletonAnim.skeleton.SetSkin(newSkin);
        currentSkin = newSkin;
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        currentSkin = tokens[0];
    }

    public override void GetSerialisedString(StringBuilder sb)
    {
        sb.Append(currentSkin);
    }

    public override bool IsSingleInstance { get { return false; } }
}
