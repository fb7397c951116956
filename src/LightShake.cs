/*
 * Makes a light flicker around its starting intensity. A coroutine picks a new random target every
 * shiftMinTime to shiftMaxTime seconds, and Update moves the intensity toward it.
 */
using System;
using System.Collections;
using UnityEngine;

public class LightShake : MonoBehaviour
{
    private float _baseIntensity;
    private float _desiredIntensity;

    public float shakeRange = 2f;
    public float shiftSpeed = 0.3f;
    public float shiftMinTime = 0.1f;
    public float shiftMaxTime = 0.3f;
    
    private Light lightComponent;
    
    private void Start()
    {
        lightComponent = GetComponent<Light>();
        _baseIntensity = lightComponent.intensity;
        StartCoroutine(Shake());
    }

    public void Update()
    {
        // Covers the fraction shiftSpeed of the gap each frame, e.g. intensity 1, target 3, speed
        // 0.3 gives 1.6.
        lightComponent.intensity = Mathf.Lerp(lightComponent.intensity, _desiredIntensity, shiftSpeed);
    }

    public IEnumerator Shake()
    {
        while (true)
        {
            // The target stays within shakeRange of the base, e.g. base 2 and range 2 give 0 to 4.
            _desiredIntensity = _baseIntensity + UnityEngine.Random.Range(-shakeRange, shakeRange);
            yield return new WaitForSeconds(UnityEngine.Random.Range(shiftMinTime, shiftMaxTime));
        }
    }
}
