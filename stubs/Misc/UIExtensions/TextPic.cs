// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions.TextPic): rich text with inline
// pictures and links; only the link-click event exists headless.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class TextPic : MonoBehaviour
    {
        [Serializable]
        public class HrefClickEvent : UnityEvent<string> { }

        public HrefClickEvent onHrefClick = new HrefClickEvent();
    }
}
