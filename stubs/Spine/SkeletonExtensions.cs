// Stand-in for the Spine Unity runtime (spine-unity): SkeletonExtensions.SetColor and the SpineAnimation inspector attribute.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.r = color.r;
            skeleton.g = color.g;
            skeleton.b = color.b;
            skeleton.a = color.a;
        }
    }

    /// <summary>Inspector only.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimationAttribute : Attribute
    {
        public string startsWith;
        public string dataField;

        public SpineAnimationAttribute(string startsWith = "", string dataField = "")
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
        }
    }
}
