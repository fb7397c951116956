/*
 * Adds a child object named Highlight that draws this object's mesh again with the highlight
 * material, on the ObjectHighlight layer and without shadows. Each frame the copy is shown or
 * hidden with this object's renderer. Disable destroys the copy and this component.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class ItemHighlight : MonoBehaviour
{
    public Material material;

    private MeshRenderer objecttMr;
    MeshRenderer highlightMr;
    public void Start()
    {
        objecttMr = transform.GetComponent<MeshRenderer>();
        
        GameObject go = new GameObject("Highlight");
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;

        MeshFilter mf = go.AddComponent<MeshFilter>();
        highlightMr = go.AddComponent<MeshRenderer>();
        // Zero local offset, zero rotation and unit scale make the copy cover the original
        // exactly.
        mf.mesh = transform.GetComponent<MeshFilter>().mesh;
        
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.Euler(Vector3.zero);
        highlightMr.material = material;
        highlightMr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        highlightMr.receiveShadows = false;
        go.layer = LayerMask.NameToLayer("ObjectHighlight");
        
    }

    public void Update()
    {
        // Hiding the object's renderer hides its highlight too.
        highlightMr.enabled = objecttMr.enabled;
        
    }

    public void Disable()
    {
        Destroy(highlightMr.gameObject);
        Destroy(this);
    }

    
}
