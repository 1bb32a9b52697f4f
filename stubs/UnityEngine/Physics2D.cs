// Stand-in for Unity's physics components (Collider, Collider2D, BoxCollider2D, Rigidbody2D, Collision2D), headless: state only, no simulation.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;
        [SerializeField] private Vector2 m_Offset;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
    }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] private float m_GravityScale = 1f;
        [SerializeField] private bool m_IsKinematic;

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
    }

    /// <summary>What OnCollisionEnter2D receives; the host builds one to deliver a hit.</summary>
    public class Collision2D
    {
        public Collision2D()
        {
        }

        public Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; set; }

        public Transform transform
        {
            get { return gameObject != null ? gameObject.transform : null; }
        }

        public Collider2D collider
        {
            get { return gameObject != null ? gameObject.GetComponent<Collider2D>() : null; }
        }

        public Rigidbody2D rigidbody
        {
            get { return gameObject != null ? gameObject.GetComponent<Rigidbody2D>() : null; }
        }
    }
}
