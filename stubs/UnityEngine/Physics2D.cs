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
    }

    public sealed class BoxCollider2D : Collider2D
    {
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    /// <summary>What OnCollisionEnter2D receives.</summary>
    public class Collision2D
    {
        public GameObject gameObject { get; set; }
    }
}
