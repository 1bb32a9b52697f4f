/*
 * Keeps a rocket hidden with its fly animation paused until launch plays its sound and shows it;
 * from then on each frame advances the animation and moves it along its own up axis.
 */
using UnityEngine;

public class FlyingRocket : MonoBehaviour {

	public bool visible;
	public Vector3 pos;
	public AnimController anim;
	public int level;
	float timer;
	// Use this for initialization
	void Start () {
		visible = false;
		transform.Find ("base").GetComponent<Renderer>().enabled = false;
		
		anim = new AnimController(AnimManager.instance.rocketLanding,transform.Find ("base").GetComponent<MeshFilter>(),15);
		anim.setAnimation("fly","loop",1);
		anim.animate();
	}
	
	public void launch() {
		GetComponent<AudioSource>().Play ();
		transform.Find ("base").GetComponent<Renderer>().enabled = true;
		visible = true;
		timer = 4f;
	}
	
	void Update() {
		
		
		if (visible) {
			
			anim.animate();
			pos = transform.position;

			// A fifth of a unit per frame at 60 fps, scaled by delta time so the speed holds at
			// other frame rates.
			pos += transform.up/5f * Time.deltaTime*60f;
			transform.position = pos;
		}
	}
	
}
