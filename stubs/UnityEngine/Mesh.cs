// Stand-in for UnityEngine.Mesh and UnityEngine.MeshFilter (Unity core), headless: geometry is kept, nothing is drawn.
namespace UnityEngine
{
    /// <summary>
    /// Keeps mesh arrays in memory and draws nothing. Only vertices hands out a copy, and setting
    /// vertices recomputes bounds. The triangles, normals and uv getters return the stored array
    /// itself, unlike Unity, whose getters return a copy of every mesh array.
    /// </summary>
    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set
            {
                m_Vertices = value ?? new Vector3[0];
                RecalculateBounds();
            }
        }

        public int[] triangles { get; set; } = new int[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Bounds bounds { get; set; }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            triangles = new int[0];
            normals = new Vector3[0];
            uv = new Vector2[0];
            bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (Vector3 v in m_Vertices)
            {
                min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
                max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;

        /// <summary>Never null: a blank mesh is made on first use.</summary>
        public Mesh mesh
        {
            get { return Object.IsNull(m_Mesh) ? (m_Mesh = new Mesh()) : m_Mesh; }
            set { m_Mesh = value; }
        }
    }
}
