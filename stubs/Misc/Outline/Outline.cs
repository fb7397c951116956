// Stand-in for the outline effect package (Outline): whether the object is outlined is only
// stored; nothing is rendered headless.
using UnityEngine;

public class Outline : MonoBehaviour
{
    public bool outlineEnabled { get; private set; }

    public void SetEnabled()
    {
        outlineEnabled = true;
    }

    public void SetDisabled()
    {
        outlineEnabled = false;
    }
}
