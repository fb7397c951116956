// Stand-in for the Spine Unity runtime (SkeletonAnimator): its skeleton has one skin for each
// name in skinNames (what the skeleton data asset would hold). Plain, headless; see README.
using System.Collections.Generic;
using Spine;
using UnityEngine;

public class SkeletonAnimator : MonoBehaviour
{
    public List<string> skinNames = new List<string>();

    Skeleton skeleton;

    /// <summary>
    /// Built from skinNames on first use.
    /// </summary>
    public Skeleton GetSkeleton()
    {
        if (skeleton == null)
        {
            var data = new SkeletonData();
            foreach (string skinName in skinNames)
            {
                data.Skins.Add(new Skin(skinName));
            }
            skeleton = new Skeleton(data);
        }
        return skeleton;
    }
}
