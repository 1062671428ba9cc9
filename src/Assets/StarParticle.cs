/*
 * Recycles a background star. Once it drifts more than 1000 units from the camera in x and y, it
 * is hidden and moved to a random spot in a ±1000 square around the camera, at least 100 units
 * away. It is then shown again.
 */
using UnityEngine;

public class StarParticle : MonoBehaviour {

	// Use this for initialization

	private float starRange = 1000;
	private Camera mainCam;
	private float zRange = 100;
	void Start () {
		mainCam = Camera.main;
		transform.position = new Vector3 (transform.position.x, transform.position.y, Random.Range (zRange, 0));
	}
	
	// Update is called once per frame
	void Update () {
		if ((new Vector2 (transform.position.x, transform.position.y) - new Vector2 (mainCam.transform.position.x, mainCam.transform.position.y)).magnitude > starRange) {
			transform.localScale = new Vector3 (0, 0, 0); 
			transform.position = new Vector3 (mainCam.transform.position.x + (Random.Range (-starRange, starRange)), 
				mainCam.transform.position.y + (Random.Range (-starRange, starRange)), Random.Range(zRange, 0));
			// Re-rolls while the spot is under 100 units from the camera. The corners of the
			// square lie beyond 1000 units, so a star placed there is moved again on the next
			// frame.
			while ((new Vector2(transform.position.x, transform.position.y) - new Vector2(mainCam.transform.position.x, mainCam.transform.position.y)).magnitude < 100){
				transform.position = new Vector3 (mainCam.transform.position.x + (Random.Range (-starRange, starRange)), 
					mainCam.transform.position.y + (Random.Range (-starRange, starRange)), Random.Range(zRange, -200)-mainCam.transform.position.z);
			}
			transform.localScale = new Vector3 (.5f, .5f, .5f);
		}
	}
}
