using UnityEngine;

/// <summary>
/// Power building with a front mesh and a back-buildings mesh, both animated from the power set.
/// </summary>
public class PowerBuilding : MonoBehaviour {

    [SerializeField]
    private MeshFilter baseFilter;

    [SerializeField]
    private MeshFilter backBuildingFilter;

    AnimController anim;
    AnimController backAnim;
	// Use this for initialization
	void Start () {
        anim = new AnimController(AnimManager.instance.power, baseFilter, 15);
        anim.setAnimation("still", "loop", 1);
        anim.animate();
        backAnim = new AnimController(AnimManager.instance.power, backBuildingFilter, 15);
        backAnim.setAnimation("stillBackBuildings", "loop", 1);
        backAnim.animate();

    }
	
	// Update is called once per frame
	void Update () {
        // Both the front and the back mesh advance each frame.
        if (anim != null)
        {
            anim.animate();
            backAnim.animate();
        }
	}
}
