/*
 * Spawns a bonk effect at anything tagged Player or Enemy that collides with the hammer, offset
 * 0.1 toward negative z. Player hits always spawn one, while enemy hits spawn one only when 0.3
 * seconds have passed since the last effect.
 */
using UnityEngine;

public class PoundHammer : MonoBehaviour {
	public Pound myPound;
	private float particleTime;
	private Library library;
	void Start () {
		library = GameObject.Find("Library").GetComponent<Library>();
	}

	void OnCollisionEnter2D(Collision2D other) {

		if (other.gameObject.tag == "Player") {

			GameObject bonkPrefab = GameObject.Find("Library").GetComponent<Library>().toonBonk01;
			// The angle of the hit object's position from the origin, minus 90, turns the effect's
			// up axis outward; a target at (0, 5) gives 90 - 90 = 0.
			float rotation = Mathf.Atan2(other.gameObject.transform.position.y, other.gameObject.transform.position.x) * 180 / Mathf.PI - 90;
			
			Instantiate(bonkPrefab, other.gameObject.transform.position + new Vector3(0,0,-0.1f), Quaternion.Euler(new Vector3(0,0,rotation)));
			// Player hits also reset the timer, which holds back the next enemy effect.
			particleTime = Time.time;
		}
		if (other.gameObject.tag == "Enemy") {
			if (particleTime < Time.time - 0.3f) {
				GameObject bonkPrefab = library.toonBonk01;
				float rotation = Mathf.Atan2(other.gameObject.transform.position.y, other.gameObject.transform.position.x) * 180 / Mathf.PI - 90;
				
				Instantiate(bonkPrefab, other.gameObject.transform.position + new Vector3(0,0,-0.1f), Quaternion.Euler(new Vector3(0,0,rotation)));
				particleTime = Time.time;
			}
		}
	}


}
