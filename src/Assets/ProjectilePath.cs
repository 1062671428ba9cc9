/*
 * Draws a predicted path for the player as a chain of 500 prefab points joined by line segments.
 * Start spawns the points and fades their alpha along the chain. Each physics step, FixedUpdate
 * hides all the points, then steps a copy of the player's position and velocity under the pull of
 * the planets found at Start, placing one point per step until the path enters a planet.
 */
using UnityEngine;

public class ProjectilePath : MonoBehaviour {

	// Use this for initialization
	[SerializeField] private GameObject[] circles;
	private GameObject[] planets;
	private Rigidbody2D rigid;
	private float circleAmount = 500f;

	void Start () {
		rigid = GameObject.Find ("Player").GetComponent<Rigidbody2D> ();
		planets = GameObject.FindGameObjectsWithTag ("Planet");
		for (int index = 0; index < circleAmount; index++) {
			SpawnCircle ();
		}
		// The chain follows the order in which this search returns the points.
		circles = GameObject.FindGameObjectsWithTag ("PredictionPoint");
		float colour = 1;
		for (int index = 1; index < circles.Length; index++) {
			circles [index].GetComponent<LineRenderer> ().startColor = new Color (0, 1, 1, colour);
			circles [index].GetComponent<LineRenderer> ().endColor = new Color (0, 1, 1, colour-(1/circleAmount));
			// Alpha falls by 1/500 per point, so the last point is nearly transparent.
			colour -= 1 / circleAmount;

		}
	}
	
	void SpawnCircle () {
		Object circleObject = Resources.Load ("PredictionPoint");
		Instantiate (circleObject, rigid.transform.position, Quaternion.identity);

	}

	void FixedUpdate () {
		Vector2 lastPoint;
		Vector2 newVel = new Vector2 (0, 0);
		bool hasCollided = false;
		for (int index = 0; index < circles.Length; index++) {
			circles [index].transform.localScale = new Vector3 (0, 0, 0);
			circles [index].GetComponent<LineRenderer> ().widthMultiplier = 0;
		
		}
		for (int index = 0; index < circles.Length; index++) {
			if (index == 0) {
				lastPoint = rigid.transform.position;
				newVel = rigid.velocity;
			} else {
				lastPoint = circles [index - 1].transform.position;
			}
			for (int index2 = 0; index2 < planets.Length; index2++) {
				// This is the vector from the previous point to the planet; a point closer than
				// half the planet's x scale counts as a hit.
				Vector2 pointDist = new Vector2(planets[index2].transform.position.x - lastPoint.x,planets [index2].transform.position.y - lastPoint.y);
				if (index != 0) {
					if (pointDist.magnitude < planets [index2].transform.localScale.x / 2) {
						// hasCollided is not cleared during this pass, so every later point stays
						// hidden.
						hasCollided = true;
						circles [index].GetComponent<LineRenderer> ().widthMultiplier = 0;
					}
				} 
				if (pointDist.magnitude < 200) {
					// The pull adds mass/(d²·10) to the velocity: mass 2500 at 100 units adds
					// 0.025 per point.
					newVel = newVel + (pointDist.normalized  * planets [index2].GetComponent<Planet> ().mass / (pointDist.sqrMagnitude * 10));
				}
			}
			if (!hasCollided) {
				circles [index].GetComponent<LineRenderer> ().widthMultiplier = .1f;
				// Each point advances a tenth of the running velocity, and z -130 puts it on the
				// planets' plane.
				circles [index].transform.position = lastPoint + newVel / 10;
				circles [index].transform.position = new Vector3 (circles [index].transform.position.x, circles [index].transform.position.y, -130);
				if (index != 0) {
					circles [index].GetComponent<LineRenderer> ().SetPositions (new Vector3[] { circles [index].transform.position, circles [index - 1].transform.position });
				}
			}
		}
	}
}
