/*
 * Gives each planet a mass from its x scale and pulls the player toward it on each physics step
 * while the player is within 200 units. Clicking a planet focuses the camera on it.
 */
using UnityEngine;

public class Planet : MonoBehaviour {

	private GameObject player;
	public float mass;
	// Use this for initialization
	void Start () {
		mass = transform.localScale.x * 50;
		player = GameObject.Find ("Player");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void FixedUpdate(){
		if ((player.transform.position - transform.position).magnitude < 200) {
			Vector2 distVector = new Vector3 (transform.position.x - player.transform.position.x, transform.position.y - player.transform.position.y);
			// The force is mass/d² toward the planet: a scale-50 planet has mass 2500, which gives
			// 0.25 at 100 units.
			player.GetComponent<Rigidbody2D> ().AddForce (distVector.normalized * mass/distVector.sqrMagnitude);
		}
	}

	void OnMouseUp(){
		// The target depth is minus the scale minus 200, so a scale-50 planet is viewed from z
		// -250.
		StartCoroutine (Camera.main.GetComponent<CameraMovement> ().MoveToPosition (this.gameObject, -transform.localScale.x + -200,10));
		print(-transform.localScale.x + -200);
	}
}
