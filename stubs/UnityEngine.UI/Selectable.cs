// Stand-in for UnityEngine.UI.Selectable and SpriteState (Unity UI), headless.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct SpriteState
    {
        [SerializeField] private Sprite m_PressedSprite;
        [SerializeField] private Sprite m_DisabledSprite;

        public Sprite pressedSprite { get { return m_PressedSprite; } set { m_PressedSprite = value; } }
        public Sprite disabledSprite { get { return m_DisabledSprite; } set { m_DisabledSprite = value; } }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;
        [SerializeField] private SpriteState m_SpriteState;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>The target graphic as an Image, else the Image on the same object.</summary>
        public Image image
        {
            // Unity gives null when the target graphic is no Image.
            get { return m_TargetGraphic as Image ?? GetComponent<Image>(); }
            set { m_TargetGraphic = value; }
        }

        public SpriteState spriteState
        {
            get { return m_SpriteState; }
            set { m_SpriteState = value; }
        }

        /// <summary>
        /// Unity also honours parent CanvasGroups' interactable flag.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }
    }
}
