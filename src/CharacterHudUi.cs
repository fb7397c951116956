using UnityEngine;

/// <summary>
/// The on-screen part of a CharacterHud, kept over the character's hud hook: emotion icons (one of
/// them the alert), a speech text, the noticing meter and the floating dollar sign.
/// </summary>
public class CharacterHudUi : UiFollowWorldTransformBase
{
    public EmotionIcon emotionIconPrefab;
    public GameObject textPanel;
    /// <summary>
    /// The phrase the text panel shows (its Text is art, missing here).
    /// </summary>
    public string text;
    public GameObject noticingMeter;
    public RectTransform noticingBar;
    public HudFloatingIcon dollarSign;

    private EmotionIcon alertIcon;

    public void Awake()
    {
        Init();
    }

    /// <summary>
    /// Called every frame by CharacterHud.
    /// </summary>
    public void UpdateState()
    {
        UpdateWorldTransform();
    }

    /// <summary>
    /// Adds an icon named after the emotion; it stays until hidden.
    /// </summary>
    public EmotionIcon ShowEmotion(string emotionName)
    {
        EmotionIcon icon = Instantiate(emotionIconPrefab, transform);
        icon.name = emotionName;

        return icon;
    }

    public void HideEmotion(EmotionIcon emotionIcon)
    {
        emotionIcon.HideAndDestroy();
    }

    /// <summary>
    /// One alert at a time: a new one replaces the one shown.
    /// </summary>
    public void ShowAlertEmotion(CharacterHud.AlertEmotionId alertEmotionId)
    {
        ResetAlertEmotion();
        alertIcon = ShowEmotion(alertEmotionId.ToString());
    }

    public void ResetAlertEmotion()
    {
        if (alertIcon != null)
        {
            alertIcon.HideAndDestroy();
        }
    }

    public void ShowText(string phrase)
    {
        text = phrase;
        textPanel.SetActive(true);
    }

    public void HideText()
    {
        textPanel.SetActive(false);
    }

    /// <summary>
    /// The meter shows over this character, empty, while it notices the other one.
    /// </summary>
    public void NoticingProgressOnStart(CharacterHud otherHud)
    {
        noticingMeter.SetActive(true);
        noticingBar.localScale = new Vector3(0.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// Progress from 0 to 1 fills the meter.
    /// </summary>
    public void NoticingProgressOnUpdate(float progress)
    {
        noticingBar.localScale = new Vector3(progress, 1.0f, 1.0f);
    }

    /// <summary>
    /// Noticed or not, the meter goes; what follows a notice is shown by the caller.
    /// </summary>
    public void NoticingProgressOnEnd(bool noticed)
    {
        noticingMeter.SetActive(false);
    }

    public void ShowDollarSign()
    {
        dollarSign.Run();
    }

    /// <summary>
    /// HudFloatingIcon.Reset turns the dollar sign off for good.
    /// </summary>
    public void ResetFloatingIcon()
    {
        dollarSign.Reset();
    }
}
