// Stand-in for UnityEngine.UI.ScrollRect (Unity UI), headless: scroll state only.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;
        private float vertical = 1f;
        private float horizontal;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public Vector2 velocity { get; set; }

        public float verticalNormalizedPosition
        {
            get { return vertical; }
            set { vertical = Mathf.Clamp01(value); }
        }

        public float horizontalNormalizedPosition
        {
            get { return horizontal; }
            set { horizontal = Mathf.Clamp01(value); }
        }

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }
    }
}
