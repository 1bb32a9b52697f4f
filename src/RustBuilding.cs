using UnityEngine;

/// <summary>
/// Rust building looping its "still" animation at 15.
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

    void Update()
    {
        anim.animate();
    }

}
