using UnityEngine;
using PrimitivesPro.GameObjects;

public class ClickCircle : MonoBehaviour {
	Ring myRing;

	// Use this for initialization
	void Start () {
		myRing = GetComponent<Ring>();

	}
	
	// Update is called once per frame
	void Update () {
		if (myRing == null) {
			return;
		}
		// Grows 0.25 per frame at 60 fps and is destroyed once the outer radius passes 5.
		myRing.radius0 += 0.25f * Time.deltaTime * 60f;
		myRing.radius1 += 0.25f * Time.deltaTime * 60f;
		myRing.GenerateGeometry();
		if (myRing.radius1 > 5f) {
			Destroy(gameObject);
		}
	}
}
