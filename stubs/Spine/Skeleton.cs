// Stand-in for the Spine runtime (spine-csharp): Skeleton (skin by name, colour), Skin and Slot.
using System;

namespace Spine
{
    public class Skin
    {
        public string Name { get; private set; }

        public Skin(string name)
        {
            Name = name;
        }
    }

    /// <summary>Type only; nothing reads slots.</summary>
    public class Slot
    {
    }

    public class Skeleton
    {
        public SkeletonData Data { get; private set; }
        /// <summary>Null until a skin is set, as in spine-csharp.</summary>
        public Skin Skin { get; private set; }
        public float r = 1, g = 1, b = 1, a = 1;

        public Skeleton(SkeletonData data)
        {
            Data = data;
        }

        /// <summary>Throws on a skin name the data does not have, like the real runtime.</summary>
        public void SetSkin(string skinName)
        {
            Skin skin = Data.FindSkin(skinName);
            if (skin == null)
            {
                throw new ArgumentException("Skin not found: " + skinName, "skinName");
            }
            Skin = skin;
        }
    }
}
