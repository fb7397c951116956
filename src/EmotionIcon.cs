using UnityEngine;

/// <summary>
/// One emotion icon of a CharacterHudUi.
/// </summary>
public class EmotionIcon : MonoBehaviour
{
    public void HideAndDestroy()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
