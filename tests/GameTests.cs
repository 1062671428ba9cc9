/*
 * Tests each part of the game by loading Game's scene and driving it with the same input lines the
 * console takes, then reading positions, velocities and renderer values back out of the scene.
 * Scene, input and time scale are static, so parallel test runs are turned off and each test
 * rebuilds everything in its constructor. Helpers place planets around a stopped rocket so that
 * only the pull or path under test acts on it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// One test for each part of the game, then the rules they rest on: each loads the start's scene and plays input lines through it.
public class GameTests {

	/// <summary>
	/// These look objects up on each use, since every test's Load builds a new scene.
	/// </summary>
	GameObject player => GameObject.Find ("Player");
	Rigidbody2D rigid => player.GetComponent<Rigidbody2D> ();
	Vector3 camera => Camera.main.transform.position;
	GameObject [] planets => GameObject.FindGameObjectsWithTag ("Planet");
	/// <summary>
	/// Only spawned copies carry StarParticle in the scene, as the prefab was taken out of it.
	/// </summary>
	GameObject [] stars => GameObject.scene.Where (g => g.GetComponent<StarParticle> () != null).ToArray ();

	public GameTests () {
		Game.Load ();
		// One frame runs every Start, so the spawners have made their planets and stars before a
		// test begins.
		Game.Play ("1");
	}

	// Puts the first planets at these offsets from the rocket and the rest far away, and stops the rocket.
	void Place (params (float x, float y) [] offsets) {
		var all = planets;
		for (int index = 0; index < all.Length; index++) {
			// Planets past the given offsets go 9000 up and 9000 plus 300 per index across, e.g.
			// index 5 to (10500, 9000), far beyond the 200 reach of gravity.
			var offset = index < offsets.Length ? offsets [index] : (9000 + index * 300, 9000);
			all [index].transform.position = player.transform.position + new Vector3 (offset.x, offset.y);
		}
		rigid.velocity = Vector2.zero;
	}

	float Warp (string keys) {
		// The empty second line drops the keys, so a following call counts as a fresh press under
		// GetButtonDown.
		Game.Play ("1 " + keys);
		Game.Play ("1");
		return Time.timeScale;
	}

	[Fact]
	public void ThrottleTurnAndDampenFlyTheRocket () {
		Place ();
		Game.Play ("50 Throttle=1");
		var rocketFire = GameObject.Find ("Rocket Fire").GetComponent<ParticleSystem> ();
		Assert.Equal ((100f, 0.2f), (rocketFire.emissionRate, rocketFire.startSize));
		Assert.Equal (0, rigid.velocity.x);
		Assert.InRange (rigid.velocity.y, 3.9f, 4f);
		Game.Play ("50 Horizontal=1");
		Assert.True (player.transform.eulerAngles.z < 0);
		Game.Play ("50 Throttle=1");
		Assert.True (rigid.velocity.x > 0);
		Game.Play ("150 Dampen");
		Assert.InRange (rigid.drag, 4.99f, 5.05f);
		Game.Play ("1");
		Assert.Equal (0, rigid.drag);
	}

	[Fact]
	public void TimewarpWithTheDotKeyWarpsFasterAndWithoutItSlower () {
		Assert.Equal (new [] { 2f, 4f, 2f }, new [] { "Timewarp,.", "Timewarp,.", "Timewarp" }.Select (Warp));
	}

	[Fact]
	public void TimewarpIsHeldAtBothEnds () {
		string faster = "Timewarp,.", slower = "Timewarp";
		// Warp stops at 8 going up and at 0 going down, and one opposite press from either end
		// goes back to 4 or to 1.
		Assert.Equal (new [] { 2f, 4f, 8f, 8f, 4f }, new [] { faster, faster, faster, faster, slower }.Select (Warp));
		Assert.Equal (new [] { 2f, 1f, 0f, 0f, 1f }, new [] { slower, slower, slower, slower, faster }.Select (Warp));
	}

	[Fact]
	public void CameraFollowsTheRocketAheadByItsVelocityAndZooms () {
		Place ();
		rigid.velocity = new Vector2 (100, 50);
		Game.Play ("1 Mouse ScrollWheel=1");
		// A velocity of (100, 50) puts the camera (2, 1) ahead, a fiftieth of it, and one scroll
		// step of 1 gives z -180.
		Assert.Equal ((player.transform.position.x + 2, player.transform.position.y + 1, -180f), (camera.x, camera.y, camera.z));
		Game.Play ("1 Mouse ScrollWheel=-1");
		Assert.Equal (-198, camera.z, 3);
	}

	[Fact]
	public void ZoomIsKeptBetweenMinus500AndMinus135 () {
		Game.Play ("20 Mouse ScrollWheel=1");
		Assert.Equal (-135, camera.z);
		Game.Play ("20 Mouse ScrollWheel=-5");
		Assert.Equal (-500, camera.z);
	}

	[Fact]
	public void MapTogglesTheMapViewWhichFollowsTheRocket () {
		var map = GameObject.Find ("Map View");
		foreach (var depth in new [] { 0, -2 }) {
			Game.Play ("1 Map");
			Game.Play ("1");
			// The first Map press brings the map view to depth 0, the second back to -2.
			Assert.Equal (depth, map.GetComponent<Camera> ().depth);
		}
		Assert.Equal (new Vector3 (player.transform.position.x, player.transform.position.y, -1000), map.transform.position);
	}

	[Fact]
	public void AClickGlidesTheCameraToAPlanetAndResetCamBringsItBack () {
		Place ((1000, 0), (0, -1000));
		foreach (var number in new [] { 1, 2 }) {
			Game.Play ($"60 click={number}");
			var planet = planets [number - 1].transform;
			Assert.InRange (((Vector2) (camera - planet.position)).magnitude, 0, 0.1f);
			Assert.Equal (-planet.localScale.x - 200, camera.z);
		}
		Game.Play ("1 ResetCam");
		Assert.Equal (new Vector3 (player.transform.position.x, player.transform.position.y, -150), camera);
	}

	[Fact]
	public void PlanetsWithin200PullTheRocketByMassOverDistanceSquared () {
		Place ((0, 100), (-150, 0));
		Game.Play ("1");
		// Place stopped the rocket, so one step of 0.02 s gives velocity = pull × 0.02; a planet
		// of scale 60 at 150 pulls 60 × 50 / 22500 = 0.133, giving 0.00267.
		Assert.Equal (-planets [1].transform.localScale.x * 50 / (150 * 150) * 0.02f, rigid.velocity.x, 6);
		Assert.Equal (planets [0].transform.localScale.x * 50 / (100 * 100) * 0.02f, rigid.velocity.y, 6);
	}

	[Fact]
	public void APlanetFartherThan200DoesNotPull () {
		// 201 is just outside the 200 reach, so ten frames leave the rocket still.
		Place ((0, 201));
		Game.Play ("10");
		Assert.Equal (Vector2.zero, rigid.velocity);
	}

	[Fact]
	public void TheWorldHas100PlanetsOfRandomSizeAndColourApart () {
		var all = planets;
		Assert.Equal (100, all.Length);
		foreach (var planet in all.Select (p => p.transform)) {
			Assert.True (Math.Abs (planet.position.x) <= 3000 && Math.Abs (planet.position.y) <= 3000);
			Assert.InRange (planet.localScale.x, 30, 100);
			Assert.Equal (planet.localScale.x, planet.localScale.y);
			// Every pair of planets must be at least 200 apart.
			Assert.DoesNotContain (all, other => other.transform != planet && (other.transform.position - planet.position).magnitude < 200);
		}
		Assert.True (all.Select (p => p.GetComponent<SpriteRenderer> ().color).Distinct ().Count () > 1);
	}

	[Fact]
	public void ThePathShows500FadingPointsAheadBentByAPlanet () {
		Place ((100, 100));
		rigid.velocity = new Vector2 (0, 50);
		Game.Play ("1");
		var points = Game.ShownPath ();
		Assert.Equal (500, points.Length);
		Assert.True (points [^1].transform.position.x > player.transform.position.x);
		// Alpha falls along the path, so the last point is fainter than the second.
		Assert.True (points [^1].GetComponent<LineRenderer> ().startColor.a < points [1].GetComponent<LineRenderer> ().startColor.a);
	}

	[Fact]
	public void ThePathIsHiddenPastThePlanetItMeets () {
		Place ((0, 100));
		rigid.velocity = new Vector2 (0, 10);
		Game.Play ("1");
		// The path is cut where it meets the planet, so between 2 and 99 points stay shown, all
		// below it.
		Assert.InRange (Game.ShownPath ().Length, 2, 99);
		Assert.All (Game.ShownPath (), p => Assert.True (p.transform.position.y < planets [0].transform.position.y));
	}

	[Fact]
	public void StarsLeftBehindAreMovedBackAroundTheCamera () {
		Assert.Equal (5000, stars.Length);
		player.transform.position = new Vector3 (1500, 0, -130);
		Game.Play ("1");
		Assert.All (stars, s => Assert.True (Math.Abs (s.transform.position.x - camera.x) <= 1000 && Math.Abs (s.transform.position.y - camera.y) <= 1000));
	}

	[Fact]
	public void AStarWithinRangeIsLeftWhereItIs () {
		Place ();
		Game.Play ("1");
		var near = stars.Where (s => ((Vector2) (s.transform.position - camera)).magnitude < 1000).ToArray ();
		var before = near.Select (s => s.transform.position).ToArray ();
		Game.Play ("1");
		// Stars within 1000 of the camera keep their exact positions.
		Assert.Equal (before, near.Select (s => s.transform.position));
	}
}
