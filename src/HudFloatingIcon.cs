/*
 * Floating HUD icon that rises and fades over three seconds after each Run, driven in Update by
 * the time since Run. After Reset it is hidden, and Run and Update do nothing.
 */
using UnityEngine;

public class HudFloatingIcon : MonoBehaviour
{
    #region CONSTANTS
    private const float FLY_TIME = 3.0f;
    #endregion

    #region PRIVATE_FIEDLS
    private RectTransform rt;
    private float startTime;
    private CanvasGroup cg;
    private bool disabled;
    #endregion

    #region PUBLIC_FIELDS
    public AnimationCurve opacityCurve;
    #endregion

    #region UNITY_LIFETIME
    public void Awake()
    {
        rt        = GetComponent<RectTransform>();
        cg        = GetComponent<CanvasGroup>();
        // With an infinite start time the elapsed time clamps to 0, so before any Run the icon
        // sits at the first point of opacityCurve.
        startTime = Mathf.Infinity;
    }

    public void Run()
    {
        if (disabled)
        {
            return;
        }
        
        rt.localPosition = Vector3.zero;
        startTime        = Time.time;
    }

    public void Update()
    {
        if (disabled)
        {
            return;
        }

        // Normalised progress in 0..1; 1.5 seconds after Run it is 0.5, giving opacityCurve(0.5)
        // and a height of 40 units.
        float time = (Mathf.Clamp(Time.time - startTime, 0.0f, FLY_TIME)) / FLY_TIME;

        if (time > 1.0f)
        {
            cg.alpha = 0.0f;
            return;
        }

        cg.alpha         = opacityCurve.Evaluate(time);
        rt.localPosition = new Vector3(0.0f, time * 80.0f, 0.0f);
    }

    public void Reset()
    {
        disabled = true;
        cg.alpha = 0.0f;
    }
    #endregion
}
