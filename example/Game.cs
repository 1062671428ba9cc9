// Plays the Unity editor's part: builds the one scene and the prefabs in code, holds the input read from
// standard input, runs frames on the stand-in's player loop and prints what the cameras would show.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Game {

	public static void Main () {
		// Load runs once before any line is read, so every Play finds the scene and the prefabs
		// already built.
		Load ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Play (line);
			Console.WriteLine (State ());
		}
	}

	public static void Load () {
		// Clearing the scene, the coroutines and timeScale first lets Load be called again, as
		// each test does, with nothing left over from an earlier run.
		PlayerLoop.Reset ();
		var rocketFire = new GameObject ("Rocket Fire", typeof (ParticleSystem));
		var player = new GameObject ("Player", typeof (Rigidbody2D), typeof (PlayerMovement));
		player.transform.position = new Vector3 (0, 0, -130);
		// rocketFire is a non-public instance field of PlayerMovement, so the particle system is
		// handed to it through reflection.
		typeof (PlayerMovement).GetField ("rocketFire", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue (player.GetComponent<PlayerMovement> (), rocketFire.GetComponent<ParticleSystem> ());
		// The tag is set after the constructor has already put the object in the scene;
		// Camera.main finds this camera by that tag.
		new GameObject ("Main Camera", typeof (Camera), typeof (CameraMovement)) { tag = "MainCamera" }.transform.position = new Vector3 (0, 0, -200);
		new GameObject ("Map View", typeof (Camera), typeof (PIPCamera)).GetComponent<Camera> ().depth = -2;
		new GameObject ("Planet Spawner", typeof (PlanetSpawner));
		new GameObject ("Star Spawner", typeof (StarSpawner));
		new GameObject ("Projectile Path", typeof (ProjectilePath));
		Prefab (new GameObject ("Planet2D", typeof (SpriteRenderer), typeof (Planet)) { tag = "Planet" });
		Prefab (new GameObject ("PredictionPoint", typeof (LineRenderer), typeof (ProjectilePoint)) { tag = "PredictionPoint" });
		Prefab (new GameObject ("StarParticleObject", typeof (StarParticle)));
	}

	static void Prefab (GameObject prefab) {
		// With the prefab out of the scene, the player loop never calls its scripts and tag
		// searches see only spawned copies; Resources.Load then finds it by its name.
		GameObject.scene.Remove (prefab);
		Resources.assets [prefab.name] = prefab;
	}

	// A line: a number of frames, then, comma-separated, what is held during them: Axis=value, a button or key, click=N.
	public static void Play (string line) {
		// Splitting at the first space only: "50 Throttle=1,Dampen" gives the count "50" and the
		// held list "Throttle=1,Dampen".
		var parts = line.Split (' ', 2);
		GameObject clicked = null;
		// Axes and held names are rebuilt for each line, but Input.last keeps the last frame, so a
		// button held across two lines in a row is not a new press.
		Input.axes.Clear ();
		Input.held.Clear ();
		foreach (var item in parts.Length > 1 ? parts [1].Split (',') : new string [0]) {
			var pair = item.Split ('=');
			if (pair [0] == "click") {
				// click=N counts planets from one in scene order, so click=1 is the first spawned
				// planet; a number past the count throws.
				clicked = GameObject.FindGameObjectsWithTag ("Planet") [int.Parse (pair [1]) - 1];
				continue;
			}
			if (pair.Length > 1) {
				Input.axes [pair [0]] = float.Parse (pair [1]);
			}
			// A pair such as Throttle=1 becomes both an axis and a held button.
			Input.held.Add (pair [0]);
		}
		// A count of 0 runs no frames, and the click goes only to the first frame, so OnMouseUp is
		// sent once per line.
		for (int frame = 0; frame < int.Parse (parts [0]); frame++) {
			PlayerLoop.Frame (frame == 0 ? clicked : null);
		}
	}

	// The points of the predicted path that are drawn.
	public static GameObject [] ShownPath () => GameObject.FindGameObjectsWithTag ("PredictionPoint").Where (p => p.GetComponent<LineRenderer> ().widthMultiplier > 0).ToArray ();

	public static string State () {
		var player = GameObject.Find ("Player");
		var rigid = player.GetComponent<Rigidbody2D> ();
		var fire = GameObject.Find ("Rocket Fire").GetComponent<ParticleSystem> ();
		var map = GameObject.Find ("Map View");
		var shown = ShownPath ();
		return $"player {player.transform.position} velocity {rigid.velocity} rotation {player.transform.eulerAngles.z:F2} drag {rigid.drag:F2}"
			+ $" | fire {fire.emissionRate:F0} size {fire.startSize:F2} | timeScale {Time.timeScale} | camera {Camera.main.transform.position}"
			+ $" | map {map.transform.position} depth {map.GetComponent<Camera> ().depth}"
			+ $" | path {shown.Length} shown, last {shown.LastOrDefault ()?.transform.position.ToString () ?? "none"}";
	}
}
