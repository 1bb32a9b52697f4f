/*
 * Scripted intro flight: the rocket climbs along its up axis while drifting in z, and its engine
 * volume fades in. On a five-second countdown it switches to the eject animation below 3 seconds
 * and, below 2.6, releases the pod, which drifts sideways, rises, spins and plays its engine. If
 * the pod reports skip, the timer starts at zero and the pod is never moved.
 */
using UnityEngine;

public class IntroRocket : MonoBehaviour {

	public bool visible;
	public Vector3 pos;
	public AnimController anim;
	public int level;
	float timer;
	
	Transform pod;
	float podPos;
	float podYpos;
	bool skip;
	float vol;
	AudioSource engineSFX;
	bool ejected;
	float podRotation;
	void Start () {
		visible = true;
		pos = transform.position;
		vol = 0f;
		engineSFX = GetComponent<AudioSource>();
		anim = new AnimController(AnimManager.instance.rocketLanding,transform.Find ("base").GetComponent<MeshFilter>(),15);		
		anim.setAnimation("fly","loop",1);
		anim.animate();
		timer = 5f;
		pod = GameObject.Find("pod").transform;
		pod.rotation = Quaternion.Euler(0f,0f,-15f);
		if (pod.GetComponent<Pod>().skip) {
			skip = true;
			timer = 0f;
		}

	}
	float zSpeed = 0.01f;
	float podAccel = 0.1f;
	float podYAccel = 0.1f;
	void FixedUpdate() {
		
		if (visible) {
			// zSpeed grows 1.2% per physics step beyond z -80 and shrinks otherwise.
			if (pos.z < -80f) {
				zSpeed *= 1.012f;
			} else {
				zSpeed /= 1.012f;
			}
		}
		if (!skip) {
			if (timer < 2.6f) {
				// After release the pod's sideways push decays by 5% per step to a floor of 0.05,
				// which it reaches from 0.1 after 14 steps, while its upward push drops 0.003 per
				// step and can turn negative.
				podAccel *= 0.95f;
				if (podAccel < 0.05f) {
					podAccel = 0.05f;
				}
				podYAccel -= 0.003f;
			}
		}
	}
	void Update() {
		pos = transform.position;
		pos += transform.up/5f * Time.deltaTime*60f;
		pos.z += zSpeed * Time.deltaTime*60f;
		transform.position = pos;
		if (vol < 1f) {
			// At 0.3 per second the volume reaches 1 after about 3.3 seconds and is then held
			// there.
			vol += Time.deltaTime * 0.3f;
		} else {
			vol = 1f;
		}
		engineSFX.volume = vol;
		if (visible) {
			
			anim.animate();

			
		}
		timer -= Time.deltaTime;
		// The ejected flag makes the eject animation start once rather than on every frame below 3
		// seconds.
		if (timer < 3f && !ejected) {
			ejected = true;
			anim.setAnimation("eject","flyEmpty",1);
		}
		if (!skip) {


			if (timer < 2.6f) {
				pod.GetComponent<Pod>().playEngine();
				podRotation -= Time.deltaTime *60f;
				
				podPos -= podAccel * Time.deltaTime * 60f;
				podYpos += podYAccel * Time.deltaTime *60f;
				// The offset is added to the rocket's current position, so the pod keeps moving
				// with the rocket; podPos only decreases, so -podPos pushes it toward positive x.
				pod.position = transform.position + new Vector3(-podPos,podYpos,0f);
				pod.rotation = Quaternion.Euler (0f,0f,podRotation);
			} else {
				// Until release the pod sits exactly on the rocket.
				pod.position = transform.position;
			}
		}
		if (timer <= 0f) {
			

		}
	}
}
