/*
 * Building with size 1, layer 2 and the Gofu type set before the base Awake; Start drives the base
 * mesh and a separate shield mesh from the same animation set, using the still1 and shield loops.
 */
using UnityEngine;

public class Gofu : Building {
	
	public GameObject shield;
	public AnimController shieldAnim;
	public override void Awake () {
		size = 1;
		isGofu = true;
		buildLayer = 2;
		type = GOFU;
		base.Awake ();
	}
	
	
	
	public override void Start () {
		filter = buildingBase.GetComponent<MeshFilter>();
		anim = new AnimController(AnimManager.instance.gofu,filter,15);
		anim.setAnimation("still1","loop",1);
		if (anim != null) {
			anim.animate();
		}
		shieldAnim = new AnimController(AnimManager.instance.gofu,shield.GetComponent<MeshFilter>(),15);
		shieldAnim.setAnimation("shield","loop",1);
		if (shieldAnim != null) {
			shieldAnim.animate();
		}
		base.Start();
	}
	

}
