/*
 * Drives an audio mixer's exposed "cutoffFreq" parameter when objects on chosen layers cross a box
 * trigger. OnTriggerEnter and OnTriggerExit choose the enter or exit frequency, and
 * ApplyFreqCutoff either writes it at once or records a start value and a target. Update then
 * lerps from the start to the target over transitionTime. An object counts only when its position
 * has a negative local z relative to the trigger, so the side it stands on matters.
 */
using UnityEngine;
using UnityEngine.Audio;

[RequireComponent(typeof(BoxCollider))]
public class AudioFilterTrigger : MonoBehaviour {

    [Range(10, 22000)]
    public float enterCutoffFreq;

    [Range(10, 22000)]
    public float exitCutoffFreq;

    [Range(0, 5)]
    public float transitionTime;

    [Range(0, 22)]
    public float initCutoff = 0;

    public bool instant;

    public bool activated = true;

    public AudioMixer mixer;

    public LayerMask layerMask;

    private float currentCutoffFreq;
    private float targetCutoffFreq;
    private bool triggered;
    private float t;

    public void Awake()
    {
        GetComponent<BoxCollider>().isTrigger = true;
        t = 0;

        // currentCutoffFreq is still 0 here, so initCutoff is applied unless it lies within 0.1 of
        // 0; instant is forced on for this one write and then restored.
        if (System.Math.Abs(currentCutoffFreq - initCutoff) > 0.1f)
        {
            bool tmp = instant;
            instant = true;
            ApplyFreqCutoff(initCutoff);
            instant = tmp;
        }
    }

    public void Update()
    {
        UpdateFreqTransition();
    }

    void OnTriggerEnter(Collider other)
    {
        // Layer test: OR-ing the collider's layer bit into the mask leaves the mask unchanged only
        // if that bit is already set, so layer 8 passes only when 1<<8 is in layerMask.
        if (!activated || layerMask != (layerMask | (1 << other.gameObject.layer)))
        {
            return;
        }

        float distanze = transform.InverseTransformPoint(other.transform.position).z;

        if (distanze < 0)
        {
            ApplyFreqCutoff(enterCutoffFreq);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!activated || layerMask != (layerMask | (1 << other.gameObject.layer)))
        {
            return;
        }

        // Same side test as on enter, measured at the moment the object leaves.
        float distanze = transform.InverseTransformPoint(other.transform.position).z;

        if (distanze < 0)
        {
            ApplyFreqCutoff(exitCutoffFreq);
        }
    }

    void ApplyFreqCutoff(float toFreq)
    {
        if (instant)
        {
            mixer.SetFloat("cutoffFreq", toFreq);
        }
        else
        {
            // The mixer's present value becomes the lerp start, so a new transition begins from
            // wherever the previous one had reached.
            mixer.GetFloat("cutoffFreq", out currentCutoffFreq);
            targetCutoffFreq = toFreq;
            triggered = true;
            t = 0;
        }
    }

    void UpdateFreqTransition()
    {
        if (triggered)
        {
            // t is the share of transitionTime passed in scaled seconds, clamped to 1 for the lerp,
            // so a transition lasts transitionTime and stalls while timeScale is 0.
            if (t <= 1)
            {
                t += Time.deltaTime / transitionTime;
                mixer.SetFloat("cutoffFreq", Mathf.Lerp(currentCutoffFreq, targetCutoffFreq, Mathf.Clamp01(t)));
            }
            else
            {
                // When t passes 1, the clamped lerp on the previous frame has already written the
                // target value, so this frame only ends the transition.
                triggered = false;
                t = 0;
            }
        }
    }

    void OnDrawGizmos()
    {
        // Gizmos are drawn in the trigger's local space, so the two half-unit slabs at z -0.25 and
        // +0.25 and the 3-unit line follow its position, rotation and scale.
        Gizmos.matrix = transform.localToWorldMatrix;

        Gizmos.color = new Color(0.0f, 0.0f, 1.0f, 0.2f);
        Gizmos.DrawCube(new Vector3(0, 0, -0.25f), new Vector3(1, 1, 0.5f));

        Gizmos.color =new Color(0.0f, 1.0f, 1.0f, 0.2f);
        Gizmos.DrawCube(new Vector3(0, 0, 0.25f), new Vector3(1, 1, 0.5f));

        Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 0.8f);
        Gizmos.DrawLine(Vector3.zero, new Vector3(0, 0, 3));
    }
}
