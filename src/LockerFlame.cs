/*
 * Loops a still flame animation every frame, with animateOnPause switched on for its controller.
 */
using UnityEngine;

public class LockerFlame : MonoBehaviour {
	
	AnimController anim;
	void Start () {
		anim = new AnimController(AnimManager.instance.lockerFlame,GetComponent<MeshFilter>(),15);
		anim.setAnimation("still","loop",1);
		anim.animateOnPause = true;
	
		if (anim != null) {
			anim.animate();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (anim != null) {
			anim.animate();
		}
	}
}
