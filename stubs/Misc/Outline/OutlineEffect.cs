// Stand-in for the outline effect package (OutlineEffect): the camera part that draws outlines;
// nothing is rendered headless.
using UnityEngine;

public class OutlineEffect : MonoBehaviour
{
    public void Init()
    {
    }
}
