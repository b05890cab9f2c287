/*
 * Holds an accordion group's transition settings, whether items open instantly or tween and how
 * long the tween lasts (0.3 seconds by default). Adding it also adds the required
 * VerticalLayoutGroup, ContentSizeFitter and ToggleGroup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group"), RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
    public class Accordion : MonoBehaviour
    {
        public enum Transition
        {
            Instant,
            Tween
        }

        [SerializeField]
        private Transition m_Transition;

        [SerializeField]
        private float m_TransitionDuration = 0.3f;

        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }

        public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }
    }
}
