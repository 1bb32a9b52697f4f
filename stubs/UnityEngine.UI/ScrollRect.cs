// Stand-in for UnityEngine.UI.ScrollRect (Unity UI), headless: scroll state only.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        private float m_VerticalNormalizedPosition = 1f;

        public Vector2 velocity { get; set; }

        /// <summary>
        /// Stored, clamped; Unity derives it from bounds.
        /// </summary>
        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = Mathf.Clamp01(value); }
        }
    }
}
