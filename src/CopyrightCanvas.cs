/*
 * Slides the canvas up from y -120 to its placed position at a fixed 180 units per second and
 * fills in the two texts at start; logoDown swaps the ends and restarts the timer so it slides
 * back.
 */
using UnityEngine;

public class CopyrightCanvas : MonoBehaviour {

	Vector3 startPos;
	Vector3 endPos;
	float journeyDist;
	float startTime;
	float logoSpeed=180;
	void Start () {
		startPos = new Vector3(transform.position.x,-120f,0f);
		endPos = new Vector3(transform.position.x,transform.position.y,transform.position.z);
		
		journeyDist = Vector3.Distance(startPos, endPos);
		
		transform.Find ("copyright").GetComponent<UnityEngine.UI.Text>().text = GameText.copyrightText;
		transform.Find ("PressToStart").GetComponent<UnityEngine.UI.Text>().text = GameText.pressToStartText;
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		float distCovered = (Time.time - startTime) * logoSpeed;
		
		// Fraction of journey completed = current distance divided by total distance.
		float fracJourney = distCovered / journeyDist;
		// Lerp clamps the fraction at 1, so a 300-unit journey ends after about 1.67 seconds and
		// the canvas then stays at the end point.
		transform.position = Vector3.Lerp(startPos, endPos, fracJourney);
	}
	
	public void logoDown() {
		Vector3 temp = startPos;
		startPos = endPos;
		endPos = temp;
		startTime = Time.time;
	}
}
