/*
 * Animates a wall mesh and a bolt mesh with two AnimControllers built at 15. The wall loops
 * "still1", the bolt is animated with no setAnimation call, and Update advances each controller
 * that exists every frame.
 */
using UnityEngine;

public class WallBuilding : MonoBehaviour {

    [SerializeField]
    private MeshFilter baseFilter;
    [SerializeField]
    private MeshFilter boltFilter;
    AnimController anim;
    AnimController boltAnim;
	// Use this for initialization
	void Start () {
        anim = new AnimController(AnimManager.instance.wideWall, baseFilter, 15);
        anim.setAnimation("still1", "loop", 1);
        anim.animate();


        boltAnim = new AnimController(AnimManager.instance.bolt, boltFilter, 15);
        boltAnim.animate();

    }
	
	// Update is called once per frame
	void Update () {
        if (anim != null)
        {
            anim.animate();
        }
        if (boltAnim != null)
        {
            boltAnim.animate();
        }
	}
}
