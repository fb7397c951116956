/*
 * Holds an accordion group's transition settings, Instant or Tween, and a duration of 0.3 by
 * default, behind public properties. Unity adds the required vertical layout, size fitter and
 * toggle group components.
 */
namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    [RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
    public class Accordion : MonoBehaviour
    {

        public enum Transition { Instant, Tween }

        [SerializeField]
        Transition m_Transition;
        [SerializeField]
        float m_TransitionDuration = 0.3f;

        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
        public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }
    }
}
