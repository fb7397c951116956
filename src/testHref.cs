/*
 * Logs the name of each link clicked in the TextPic on the same object. Awake fetches it before
 * OnEnable subscribes, and OnDisable unsubscribes so re-enabling doesn't add a second listener.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class testHref : MonoBehaviour {
    public TextPic textPic;
    private void Awake()
    {
        textPic = GetComponent<TextPic>();
    }

    void OnEnable()
    {
        textPic.onHrefClick.AddListener(OnHrefClick);
    }
    
    void OnDisable()
    {
        textPic.onHrefClick.RemoveListener(OnHrefClick);
    }
    
    private void OnHrefClick(string hrefName)
    {
        Debug.Log("Click on the " + hrefName);
    }
}
