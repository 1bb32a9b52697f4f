/*
 * Plays a drill animation whose name ends in the given type, building the harvester set on first
 * use and reusing one controller across repeated init calls. The optional shadow takes the mesh's
 * width and a quarter of it as its height.
 */
using UnityEngine;

public class Harvester : MonoBehaviour {
	
	AnimController anim;
	public GameObject shadow;
	public void init(int type = 1) {
		if (AnimManager.instance.harvester == null) {
			AnimManager.instance.BuildHarvesterSet();
			
		}
		if (anim == null) {
			anim = new AnimController(AnimManager.instance.harvester,GetComponent<MeshFilter>(),15);
		}
		anim.setAnimation("drill"+type,"loop",1);
		if (anim != null) {
			anim.animate();
		}
		if (shadow != null) {
			// For example, a mesh 2 units wide gives the shadow a scale of 2 by 0.5.
			shadow.transform.localScale = new Vector3(GetComponent<MeshFilter>().mesh.bounds.size.x,GetComponent<MeshFilter>().mesh.bounds.size.x/4f,1f);
		}
	}
	

	// Update is called once per frame
	void Update () {
		if (anim != null) {
			anim.animate();
		}
	}
	

}
