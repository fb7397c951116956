// Stand-in for the Spine runtime (Spine.Skeleton, SkeletonData, Skin): skins by name only, no
// bones or attachments. Plain, headless; see README.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Skin
    {
        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class SkeletonData
    {
        public List<Skin> Skins { get; } = new List<Skin>();
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            Data = data;
        }

        public SkeletonData Data { get; }

        /// <summary>The skin set last; null until one is set.</summary>
        public Skin Skin { get; private set; }

        public void SetSkin(string skinName)
        {
            Skin skin = Data.Skins.Find(s => s.Name == skinName);
            if (skin == null)
            {
                throw new ArgumentException("Skin not found: " + skinName, "skinName");
            }
            Skin = skin;
        }
    }
}
