/*
 * Each late update, centres this element horizontally in its parent. It then shifts the element
 * back inside the grandparent's horizontal world bounds when its left or right edge crosses them.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UiRestrictInsideParent : MonoBehaviour {

    float offsetX = 0;
    RectTransform rt;
    RectTransform canvasRt;

    float offestDistance = 0;

    /// <summary>
    /// GetWorldCorners fills bottom-left, top-left, top-right and bottom-right in that order, so
    /// index 0 gives the left edge and index 2 the right edge.
    /// </summary>
    Vector3[] corners = new Vector3[4];
    Vector3[] canvasCorners = new Vector3[4];

    public void Start()
    {
        rt = GetComponent<RectTransform>();
        canvasRt = rt.parent.parent as RectTransform;
    }

    public void LateUpdate()
    {
        // Resetting local x to zero each frame makes the shift start from the centred position
        // instead of piling up across frames.
        transform.localPosition = new Vector3(0.0f, transform.localPosition.y, transform.localPosition.z);

        offsetX = 0;

        rt.GetWorldCorners(corners);
        canvasRt.GetWorldCorners(canvasCorners);

        // The left bound is the grandparent's left corner. For a left corner 15 beyond it with no
        // offset distance, the panel moves +15.
        if (corners[0].x - offestDistance < canvasCorners[0].x)
        {
            offsetX = canvasCorners[0].x - corners[0].x + offestDistance;
            transform.position = new Vector3(transform.position.x + offsetX - offestDistance, transform.position.y, transform.position.z);
        } else if (corners[2].x + offestDistance > canvasCorners[2].x)
        {
            offsetX = canvasCorners[2].x - corners[2].x;
            transform.position = new Vector3(transform.position.x + offsetX + offestDistance, transform.position.y, transform.position.z);
        }
    }
}
