/*
 * Per-character HUD that forwards emotion, text, alert and noticing-progress calls to a
 * CharacterHudUi created in Init, and draws a sight line from the character toward a target. Init
 * must run before the other methods, since it creates hudUi, finds the LineRenderer and subscribes
 * to the global tag events that drive the SUSPECT and REPORTED icons; OnDestroy removes those
 * subscriptions. ShowAlert and ShowPhone color and enable the sight line for three seconds, and
 * UpdateState moves the line's far end toward the target on each call.
 */
using System.Collections;
using UnityEngine;

public class CharacterHud : CharacterBase
{
    public enum AlertEmotionId
    {
        RESET,
        ALERT_RED,
        PHONE_RED,
        PHONE_YELLOW,
        ALERT_YELLOW
    }

    #region PRIVATE FIELDS
    private CharacterHudUi hudUi;
    private LineRenderer sightLine;
    private Transform sightTarget;
    private Vector3 sightPosition;

    private EmotionIcon suspectIcon;
    private EmotionIcon reportedIcon;
    private EmotionIcon targetIcon;
    private EmotionIcon awareIcon;
    #endregion

    #region PUBLIC FIELDS
    public Transform hudHook;
	public Transform sightPointHook;
    #endregion

    #region UNITY_LIFETIME
    public override void Init()
    {
        base.Init();

        hudHook = transform.Find("Visuals/skeleton/SkeletonUtility-Root/root/HudPosition");
		gameObject.FindOrCreateChildTransform("SightPointHook", ref sightPointHook, new Vector3(0.0f, 3.25f, 0.0f));

        // The UI element is created here; the methods that check hudUi for null do nothing before
        // this point.
        hudUi = IngameUi.instance.AddCharacterHud(this);

        sightLine = GetComponentInChildren<LineRenderer>();
        // The line stays hidden until EnableSightLine turns it on.
        sightLine.enabled = false;

        // These events fire for every tagged object in the game, so the handlers below first
        // filter on this gameObject.
        MeltaRa.AllTheTags.Internal.AllTheTags.onTagAdded += OnTagAdded;
        MeltaRa.AllTheTags.Internal.AllTheTags.onTagRemoved += OnTagRemoved;
    }

    public void UpdateState()
    {
        hudUi.UpdateState();

        // An unconscious character loses its speech text, but the sight line below still updates.
        if (health.IsUnconcious())
        {
            HideText();
        }

        if (sightTarget == null || sightLine == null)
        {
            return;
        }

        if (!sightLine.enabled)
        {
            return;
        }

        sightLine.SetPosition(0, sightPointHook.position);

        // The far end moves at most 2 units per call, so a target 5 units away is reached after
        // three calls (2, 2, then 1).
        sightPosition = Vector3.MoveTowards(sightPosition, sightTarget.position, 2.0f);
        sightLine.SetPosition(1, sightPosition);
    }
    #endregion

    #region UI_API
    public EmotionIcon ShowEmotion(string emotionName)
    {
        return hudUi.ShowEmotion(emotionName);
    }

    public void HideEmotion(EmotionIcon emotionIcon)
    {
        if (hudUi != null)
        {
            hudUi.HideEmotion(emotionIcon);
        }
    }

    public void ResetEmotion()
    {
        if (hudUi != null)
        {
            hudUi.ResetAlertEmotion();
        }
    }

    public void Say(string phrase)
    {
        if (hudUi != null)
        {
            hudUi.ShowText(phrase);
        }
    }

    public void HideText()
    {
        hudUi.HideText();
    }

    public void EnableSightLine(Transform sightTarget)
    {
        sightLine.enabled = true;

        // When the target is another character, the line aims at that character's sightPointHook
        // instead of its root transform.
        var th = sightTarget.GetComponent<CharacterHud>();
        this.sightTarget = th != null ? th.sightPointHook : sightTarget;

        // Starting the far end at this character's own hook makes the line grow outward toward the
        // target through UpdateState.
        this.sightPosition = sightPointHook.position;
    }

    public void DisableSightLine()
    {
        sightLine.enabled = false;
        sightTarget = null;
    }

    public void SetSightColor(Color color)
    {
        sightLine.material.SetColor("_Color", color);
    }

    public void ShowAlert(GameObject sightTarget, bool isImportant, bool useSightLine)
    {
        // Stopping any running alert or phone coroutine makes a new call restart the three-second
        // window, and the older coroutine's DisableSightLine never runs.
        StopAllCoroutines();
        StartCoroutine(ShowAlertCor(sightTarget, isImportant, useSightLine));
    }

    public void ShowPhone(GameObject sightTarget, bool isImportant, bool useSightLine)
    {
        StopAllCoroutines();
        StartCoroutine(ShowPhoneCor(sightTarget, isImportant, useSightLine));
    }

    IEnumerator ShowAlertCor(GameObject sightTarget, bool isImportant, bool useSightLine)
    {
        // Important alerts use red and others yellow, for both the sight line and the chosen alert
        // emotion.
        SetSightColor(isImportant ? Color.red : Color.yellow);

        if (useSightLine && sightTarget != null)
        {
            EnableSightLine(sightTarget.transform);
        }

        hudUi.ShowAlertEmotion(isImportant ? AlertEmotionId.ALERT_RED : AlertEmotionId.ALERT_YELLOW);

        // After three seconds only the sight line is turned off; the alert emotion shown above is
        // not reset here.
        yield return new WaitForSeconds(3.0f);

        DisableSightLine();
    }

    IEnumerator ShowPhoneCor(GameObject sightTarget, bool isImportant, bool useSightLine)
    {
        SetSightColor(isImportant ? Color.red : Color.yellow);

        if (useSightLine && sightTarget != null)
        {
            EnableSightLine(sightTarget.transform);
        }

        hudUi.ShowAlertEmotion(isImportant ? AlertEmotionId.PHONE_RED : AlertEmotionId.PHONE_YELLOW);

        yield return new WaitForSeconds(3.0f);

        DisableSightLine();
    }

    public void NoticingProgressOnStart(CharacterHud otherHud)
    {
        hudUi.NoticingProgressOnStart(otherHud);
    }

    public void NoticingProgressOnUpdate(float progress)
    {
        hudUi.NoticingProgressOnUpdate(progress);
    }

    public void NoticingProgressOnEnd(bool noticed)
    {
        hudUi.NoticingProgressOnEnd(noticed);
    }

    public void ShowDollarSign()
    {
        hudUi.ShowDollarSign();
    }

    public void ShowAwareEmotion()
    {
        // Only one aware icon is kept; a repeated call leaves the existing one in place.
        if (awareIcon != null)
        {
            return;
        }

        awareIcon = hudUi.ShowEmotion("AWARE");
    }

    public void HideAwareEmotion()
    {
        if (awareIcon != null)
        {
            awareIcon.HideAndDestroy();
        }
    }

    public void ShowTargetEmotion()
    {
        // The target highlight is set on the character before the icon appears.
        animations.SetHighlightType(CharacterAnimations.HighlightType.TARGET);

        targetIcon = hudUi.ShowEmotion("TARGET");
    }

    public void HideTargetEmotion()
    {
        if (targetIcon != null)
        {
            targetIcon.HideAndDestroy();
        }
    }

    void OnDestroy()
    {
        MeltaRa.AllTheTags.Internal.AllTheTags.onTagAdded -= OnTagAdded;
        MeltaRa.AllTheTags.Internal.AllTheTags.onTagRemoved -= OnTagRemoved;
    }

    void OnTagAdded(GameObject go, string tag)
    {
        if (this.gameObject != go)
        {
            return;
        }

        if (tag == "REPORTED")
        {
            reportedIcon = hudUi.ShowEmotion("REPORTED");
        }

        // The null check stops a repeated SUSPECT tag from creating a second icon.
        if (tag == "SUSPECT" && this.suspectIcon == null)
        {
            // Objects tagged SPECIAL never keep the SUSPECT tag: it is removed at once and no icon
            // is shown.
            if (MeltaRa.AllTheTags.Internal.AllTheTags.HasTag(gameObject, "SPECIAL"))
            {
                MeltaRa.AllTheTags.Internal.AllTheTags.RemoveTag(gameObject, "SUSPECT");
                return;
            }

            suspectIcon = hudUi.ShowEmotion("SUSPECT");
        }
    }

    void OnTagRemoved(GameObject go, string tag)
    {
        if (this.gameObject != go)
        {
            return;
        }

        if (tag == "REPORTED" && this.reportedIcon != null)
        {
            reportedIcon.HideAndDestroy();
        }

        if (tag == "SUSPECT" && this.suspectIcon != null)
        {
            suspectIcon.HideAndDestroy();
        }
    }

    public void DestroyUi()
    {
        // Removes the UI object created through IngameUi in Init; this HUD component itself stays.
        Destroy(hudUi.gameObject);
    }

    public void ResetFloatingIcon()
    {
        if (hudUi != null)
        {
            hudUi.ResetFloatingIcon();
        }
    }

    public void ResetAll()
    {
        HideText();
        ResetEmotion();
        HideAwareEmotion();
        ResetFloatingIcon();
        // Noticing progress is closed with false, the not-noticed outcome, after the other
        // indicators are cleared.
        hudUi.NoticingProgressOnEnd(false);
    }

    #endregion
}
