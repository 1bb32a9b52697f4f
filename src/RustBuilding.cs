using UnityEngine;

/// <summary>
/// Rust building that sets up a "still" loop, but without an Update the animator is never advanced
/// after Start.
/// </summary>
public class RustBuilding : MonoBehaviour {
    [SerializeField]
    private MeshFilter baseFilter;

    AnimController anim;
    // Use this for initialization
    void Start()
    {
        anim = new AnimController(AnimManager.instance.rust, baseFilter, 15);
        anim.setAnimation("still", "loop", 1);
    }

}
