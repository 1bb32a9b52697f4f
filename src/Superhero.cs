/*
 * Building with size 3, the superhero type, layer 1 and top position 4 set in Awake. Start hides
 * two bolt meshes, while Update keeps advancing their animation controllers before the base
 * Building update.
 */
using UnityEngine;

public class Superhero : Building {
	GameObject leftBolt;
	GameObject rightBolt;
	AnimController left = null;
	AnimController right = null;
	float coolDown = 5f;
	public override void Awake () {
		size = 3;
		type = SUPERHERO;
		topPosition = 4f;
		buildLayer = 1;
		base.Awake ();
	}
	
	
	
	public override void Start () {
		filter = buildingBase.GetComponent<MeshFilter>();
		anim = new AnimController(AnimManager.instance.superHero,filter,15);
		anim.setAnimation("still","loop",1);
		anim.animate();
		leftBolt = transform.Find ("leftBolt").gameObject;
		rightBolt = transform.Find ("rightBolt").gameObject;
		left = new AnimController(AnimManager.instance.bolt,leftBolt.GetComponent<MeshFilter>(),15);
		right = new AnimController(AnimManager.instance.bolt,rightBolt.GetComponent<MeshFilter>(),15);
		leftBolt.GetComponent<Renderer>().enabled=false;
		rightBolt.GetComponent<Renderer>().enabled=false;
		
		base.Start();
	}
	
	public override void Update () {
		
		if (left != null) {
			left.animate();
		}
		if (right != null) {
			right.animate();
		}
		// The base update runs after the bolts, muting the channels at zero time scale and
		// advancing the main animation.
		base.Update();
	}
	

}
