/*
 * At start, fills the world with 100 randomly coloured, randomly sized planet prefabs inside a
 * ±3000 square. Each new planet is moved until no tagged planet lies within 200 units of it.
 */
using UnityEngine;

public class PlanetSpawner : MonoBehaviour {

	// Use this for initialization
	void Start () {
		CreateWorld (3000, 100, 200, 30, 100);
	}

	void CreateWorld(float worldSize, int numberOfPlanets, float PlanetSeperation, float minPlanetSize, float maxPlanetSize){
		Object planetObject = Resources.Load ("Planet2D");
		for (int index = 0; index < numberOfPlanets; index++) {
			GameObject planet = Instantiate(planetObject, new Vector3(Random.Range(worldSize*-1,worldSize),
				Random.Range(worldSize*-1,worldSize), -130), Quaternion.identity) as GameObject;
			print (planet);
			float planetScale = Random.Range (minPlanetSize, maxPlanetSize);
			planet.transform.localScale = new Vector3 (planetScale, planetScale, planetScale);
			planet.GetComponent<SpriteRenderer> ().color = new Color (Random.Range (0.0f, 1.0f), Random.Range (0.0f, 1.0f), Random.Range (0.0f, 1.0f));
			GameObject[] planets = GameObject.FindGameObjectsWithTag ("Planet");
			Vector2 closesPoint;
			// Starting at 0 forces at least one re-roll whenever the search finds any tagged
			// planet; only an empty result skips the loop.
			float closestDist = 0;
			if (planets.Length == 0) {
				closestDist = 10000;
			}
			while (closestDist < PlanetSeperation) {
				planet.transform.position = new Vector3(Random.Range(worldSize*-1,worldSize), Random.Range(worldSize*-1,worldSize), -130);
				// Resetting to 1000 on each pass caps the measured distance, so a spot with
				// nothing within 1000 units is accepted.
				closestDist = 1000;
				closesPoint = Vector2.zero;
				for (int index2 = 0; index2 < planets.Length; index2++) {
					Vector2 checkPoint = planets [index2].transform.position;
					float currDist = (planet.transform.position - planets [index2].transform.position).magnitude;
					// The comparison with planet leaves the new planet out if the search returned
					// it.
					if (currDist < closestDist && planets [index2] != planet) {
						closestDist = currDist;
						closesPoint = checkPoint;
					}
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
