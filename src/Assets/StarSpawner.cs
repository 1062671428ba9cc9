/*
 * Scatters 5000 star prefabs at start in a ±1000 square around the main camera.
 */
using UnityEngine;

public class StarSpawner : MonoBehaviour {

	// Use this for initialization
	private Camera mainCam;
	private float starRange = 1000;
	private float zRange = 100;
	void Start () {
		mainCam = Camera.main;
		for (int index = 0; index < 5000; index++) {
			SpawnStar ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void SpawnStar(){
		Object starObject = Resources.Load ("StarParticleObject");
		// Depth is a random value from -200 to 100 minus the camera's z, so a camera at -200 gives
		// z from 0 to 300.
		Instantiate (starObject, mainCam.transform.position + new Vector3(Random.Range(-starRange, starRange), Random.Range(-starRange, starRange), Random.Range(zRange, -200)-mainCam.transform.position.z), Quaternion.identity);
	}
}
