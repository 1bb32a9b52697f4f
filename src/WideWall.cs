/*
 * Wall building that sets the wall type and flag in Awake and loops its still animation. It shows
 * a bolt mesh only while sparkFor is positive, counting it down by frame time and animating the
 * bolt meanwhile.
 */
using UnityEngine;

public class WideWall : Building {

	AnimController boltAnim = null;
	MeshRenderer bolt;
	float sparkFor;
	
	public override void Awake () {
		type = WALL;
		isWall = true;
		buildLayer = 1;
		base.Awake ();
	}
	
	
	
	public override void Start () {
		
		
		anim = new AnimController(AnimManager.instance.wideWall,transform.Find ("base").GetComponent<MeshFilter>(),15);
		anim.setAnimation("still1","loop",1);
		anim.animate();
		
		boltAnim = new AnimController(AnimManager.instance.bolt,transform.Find ("bolt").GetComponent<MeshFilter>(),15);
		boltAnim.animate();
		bolt = transform.Find ("bolt").GetComponent<MeshRenderer>();
		bolt.enabled = false;
		base.Start();
	}
	
	
	
	/// <summary>
	/// The base Update is not called, so the Building channel muting does not run for walls.
	/// </summary>
	public override void Update () {
		
		
		
		if (anim != null) {
			anim.animate();
		}
		
		if (sparkFor > 0f) {
			sparkFor -= Time.deltaTime;
			if (boltAnim != null) {
				boltAnim.animate();
			}
			bolt.enabled = true;
		} else {
			// Once sparkFor is zero or below, the bolt renderer is switched off, and only if it is
			// still on.
			if (bolt.enabled) {
				bolt.enabled = false;
			}
		}
		
	}
	

}
