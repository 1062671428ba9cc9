/*
 * Keeps the main camera over the player, shifted ahead by the player's positive velocity, with a
 * scroll-wheel zoom held in zoomAmount and written to the camera's z. The Map button toggles a map
 * camera's depth. Other scripts start MoveToPosition as a coroutine: it glides the camera to a
 * target and sets isFocusing and isCameraMoving, so Update stops following the player and stops
 * overwriting z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMovement : MonoBehaviour {

	// Use this for initialization
	private GameObject player;
	private GameObject mapCamera;
	private Rigidbody2D rigid;
	private float zoomAmount = -200;
	private bool isCameraMoving = false;

	public bool isFocusing = false;

	void Start () {
		player = GameObject.Find ("Player");
		mapCamera = GameObject.Find ("Map View");
		rigid = player.GetComponent<Rigidbody2D> ();
	}
	
	// Update is called once per frame
	void Update () {
		// The scroll step grows with distance: at z -200 the factor is 20, so a 0.1 scroll changes
		// zoom by 2.
		zoomAmount += Input.GetAxis ("Mouse ScrollWheel") * (transform.position.z * -1f/10f);
		zoomAmount = Mathf.Clamp (zoomAmount, -500f, -135f);
		Vector3 velocityOffset = new Vector3 (Mathf.Clamp (rigid.velocity.x, 0, 1500), Mathf.Clamp (rigid.velocity.y, 0, 1500), 0);

		if (Input.GetButtonUp ("Map")) {
			if (mapCamera.GetComponent<Camera> ().depth != 0) {
				mapCamera.GetComponent<Camera> ().depth = 0;
			} else {
				mapCamera.GetComponent<Camera> ().depth = -2;
			}
		}
		if (Input.GetButtonDown ("ResetCam")) {
			isFocusing = false;
			StopAllCoroutines ();
			zoomAmount = -150;
		}
		if (!isFocusing) {
			// Assigning a Vector2 sets z to 0; the block below restores it unless a glide is
			// running.
			transform.position = new Vector2 (player.transform.position.x, player.transform.position.y);
			transform.position += velocityOffset/50;
		}
		if (!isCameraMoving) {
			transform.position = new Vector3 (transform.position.x, transform.position.y, zoomAmount); 
		}
	}

	public IEnumerator MoveToPosition(GameObject target, float z, float speed){
		while ((new Vector2 (transform.position.x, transform.position.y) 
			- new Vector2 (target.transform.position.x, target.transform.position.y)).magnitude > 0.1f ) {
			Debug.Log ("Focusing on: " + target.name);
			isFocusing = true;
			isCameraMoving = true;
			// Each frame the camera covers a deltaTime*speed fraction of the remaining distance.
			// isFocusing stays true after arrival, so the camera holds on the target until
			// ResetCam.
			transform.position = Vector3.Lerp (transform.position, new Vector3 (target.transform.position.x, target.transform.position.y, z), Time.deltaTime * speed);
			yield return new WaitForEndOfFrame ();
		}
		isCameraMoving = false;
		zoomAmount = z;
		Debug.Log("Done focusing");
	}
}
