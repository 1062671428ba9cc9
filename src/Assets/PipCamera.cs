using UnityEngine;

public class PIPCamera : MonoBehaviour {

	// Use this for initialization
	private GameObject player;
	void Start () {
		player = GameObject.Find ("Player");
	}
	
	// Update is called once per frame
	void Update () {
		// Follows the player at a fixed z of -1000, ignoring zoom.
		transform.position = new Vector3 (player.transform.position.x, player.transform.position.y, -1000);
	}
}
