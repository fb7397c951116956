/*
 * Steps a mesh's main texture offset along U at a fixed interval, cycling through a fixed number
 * of positions.
 */
using UnityEngine;
using System.Collections;

public class UVRotator : MonoBehaviour
{
    private Material mat;
    public float step = 0.5f;
    public float delay = 0.1f;
    public int maxIterations = 8;


    public void Awake()
    {
        // Reading .material gives this renderer its own material instance, so the offset does not
        // change other objects.
        mat = GetComponent<MeshRenderer>().material;

        StartCoroutine(RotateUVCor());
    }

    IEnumerator RotateUVCor()
    {
        int iteration = 0;

        while(true)
        {
            iteration++;

            // The counter is incremented before it is used. With step 0.5 and 8 iterations, the
            // offsets are 0.5, 1.0 … 4.0, and then 0.5 again.
            mat.SetTextureOffset("_MainTex", new Vector2(iteration*step, 0));

            yield return new WaitForSeconds(delay);

            // The counter resets only after the last position has been shown for one delay.
            if (iteration >= maxIterations)
                iteration = 0;
        }
    }
}
