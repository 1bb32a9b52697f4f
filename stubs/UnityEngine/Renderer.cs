// Stand-in for UnityEngine.Renderer, MeshRenderer, SpriteRenderer and Material (Unity core), headless: state only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public int renderQueue { get; set; } = 2000;
        public Vector2 mainTextureOffset { get; set; }

        public void SetColor(string name, Color value) { colors[name] = value; }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials;
        [SerializeField] private string m_SortingLayerName = "Default";
        [SerializeField] private int m_SortingOrder;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>Never empty: a blank material is made on first use.</summary>
        public Material[] materials
        {
            get
            {
                if (m_Materials == null || m_Materials.Length == 0)
                {
                    m_Materials = new[] { new Material() };
                }
                return m_Materials;
            }
            set { m_Materials = value; }
        }

        public Material material
        {
            get { return materials[0]; }
            set { materials = new[] { value }; }
        }

        /// <summary>
        /// In this stub, material and sharedMaterial return the same object. In Unity, reading
        /// material first makes a per-renderer copy of the shared material, so changes through it
        /// do not reach other renderers.
        /// </summary>
        public Material sharedMaterial
        {
            get { return material; }
            set { material = value; }
        }

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }
}
