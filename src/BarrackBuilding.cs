/*
 * Animates the barracks mesh on baseFilter. Start builds an AnimController at 15 and loops
 * "still1", and Update advances it every frame.
 */
using UnityEngine;

public class BarrackBuilding : MonoBehaviour
{
    [SerializeField]
    private MeshFilter baseFilter;

    AnimController anim;

    void Start()
    {
        anim = new AnimController(AnimManager.instance.barracks, baseFilter, 15);
        anim.setAnimation("still1", "loop", 1);
    }

    void Update()
    {
        if (anim != null)
        {
            anim.animate();
        }
    }
}
