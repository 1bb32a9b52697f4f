using UnityEngine;

/// <summary>
/// Background hangar mesh looping "still" at 15.
/// </summary>
public class HangerBuilding : MonoBehaviour {

    [SerializeField]
    private MeshFilter baseFilter;

    AnimController anim;
	// Use this for initialization
	void Start () {
        anim = new AnimController(AnimManager.instance.hanger, baseFilter, 15);
        anim.setAnimation("still", "loop", 1);
        // Shows the first frame right away instead of waiting for the next Update.
        anim.animate();
	}
	
	// Update is called once per frame
	void Update () {
        if (anim != null)
        {
            anim.animate();
        }
	}
}
