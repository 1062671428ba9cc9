/*
 * Drives the player ship. Throttle pushes along the ship's up axis and scales the rocket
 * particles, Horizontal applies torque, Dampen ramps up linear drag, and Timewarp steps a mode
 * that sets the global time scale.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	private Rigidbody2D rigid;
	[SerializeField] private ParticleSystem rocketFire;
	private float rocketForce = 200f;
	private float rotForce = 1f;
	private int TimewarpMode = 1;
	// Use this for initialization
	void Start () {
		rigid = GetComponent<Rigidbody2D> ();
	}
	
	// Update is called once per frame
	void Update () {
		rigid.AddForce (transform.up * rocketForce * Input.GetAxis ("Throttle") * Time.deltaTime);
		rocketFire.emissionRate = (Input.GetAxis ("Throttle") * 100);
		rocketFire.startSize = (Input.GetAxis ("Throttle") * .2f);
		if (Input.GetButtonDown ("Timewarp")) {
			if (Input.GetKey (".")) {
				TimewarpMode += 1;
			} else {
				TimewarpMode -= 1;
			}

		}
		// Modes 0 to 4 give time scales 0, 1, 2, 4 and 8. Mode -1 is pulled back to 0, and
		// anything above 4 is reset to 4 while the previous scale stays for that frame.
		switch(TimewarpMode) {
		case -1:
			Time.timeScale = 0;
			TimewarpMode = 0;
			break;
		case 0:
			Time.timeScale = 0;
			break;
		case 1:
			Time.timeScale = 1;
			break;
		case 2:
			Time.timeScale = 2;
			break;
		case 3:
			Time.timeScale = 4;
			break;
		case 4:
			Time.timeScale = 8;
			break;
		default:
			TimewarpMode = 4;
			break;
		}
		if (Input.GetButton ("Horizontal")) {
			rigid.AddTorque ((Input.GetAxis ("Horizontal") * -rotForce * Time.deltaTime) * 100);
		}
		if (Input.GetButton ("Dampen")) {
			if (rigid.drag < 5) {
				// Drag grows by 2 per second until it reaches 5, and drops straight to 0 when the
				// button is released.
				rigid.drag += Time.deltaTime*2;
			}
		} else {
			rigid.drag = 0;
		}
	}
}
