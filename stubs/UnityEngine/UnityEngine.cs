// A plain stand-in for the Unity engine, which is not on these machines: only the members the game's scripts call,
// and the player loop that the start (example/) runs, each doing its plain work.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2 (0, 0);
		public float sqrMagnitude => x * x + y * y;
		public float magnitude => MathF.Sqrt (sqrMagnitude);
		public Vector2 normalized => magnitude > 0 ? this / magnitude : zero;
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static Vector2 operator / (Vector2 a, float d) => new Vector2 (a.x / d, a.y / d);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
		public override string ToString () => $"({x:F2}, {y:F2})";
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp (t, 0, 1);
		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
	}

	public static class Random {
		static System.Random random = new System.Random ();
		/// <summary>
		/// Unity's float Range can return max; here NextDouble stays below 1, so max is never
		/// returned.
		/// </summary>
		public static float Range (float min, float max) => min + (float) random.NextDouble () * (max - min);
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Time {
		public static float deltaTime, timeScale = 1;
	}

	public static class Input {
		public static Dictionary<string, float> axes = new ();
		public static HashSet<string> held = new (), last = new ();
		/// <summary>
		/// An axis that was never set gives 0 here, where Unity throws for an axis not set up in
		/// its input settings.
		/// </summary>
		public static float GetAxis (string name) => axes.GetValueOrDefault (name);
		public static bool GetButton (string name) => held.Contains (name);
		public static bool GetButtonDown (string name) => held.Contains (name) && !last.Contains (name);
		public static bool GetButtonUp (string name) => !held.Contains (name) && last.Contains (name);
		public static bool GetKey (string name) => held.Contains (name);
	}

	public static class Resources {
		public static Dictionary<string, Object> assets = new ();
		/// <summary>
		/// A missing path throws KeyNotFoundException here, while Unity's Resources.Load returns
		/// null.
		/// </summary>
		public static Object Load (string path) => assets [path];
	}

	public class Object {
		public string name;
		public override string ToString () => name + " (" + GetType () + ")";

		/// <summary>
		/// The rotation argument is ignored here and components are copied with MemberwiseClone,
		/// while Unity gives the clone that rotation.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var source = (GameObject) original;
			var copy = new GameObject (source.name + "(Clone)") { tag = source.tag };
			copy.transform.position = position;
			copy.transform.localScale = source.transform.localScale;
			foreach (var component in source.components.Skip (1)) {
				copy.Add ((Component) component.MemberwiseClone ());
			}
			return copy;
		}
	}

	public class GameObject : Object {
		public static List<GameObject> scene = new ();
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new ();

		public GameObject (string name, params Type [] components) {
			this.name = name;
			transform = (Transform) Add (new Transform ());
			foreach (var type in components) {
				Add ((Component) Activator.CreateInstance (type));
			}
			scene.Add (this);
		}

		internal Component Add (Component component) {
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public static GameObject Find (string name) => scene.Find (g => g.name == name);
		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject [] FindGameObjectsWithTag (string tag) => scene.FindAll (g => g.tag == tag).ToArray ();

		public void SendMessage (string methodName) {
			foreach (var behaviour in components.OfType<MonoBehaviour> ()) {
				behaviour.Send (methodName);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Transform : Component {
		public Vector3 position, localScale = new Vector3 (1, 1, 1), eulerAngles;
		public Vector3 up => new Vector3 (-MathF.Sin (eulerAngles.z * MathF.PI / 180), MathF.Cos (eulerAngles.z * MathF.PI / 180));
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ()) {
				PlayerLoop.coroutines.Add ((this, routine));
			}
		}

		public void StopAllCoroutines () => PlayerLoop.coroutines.RemoveAll (c => c.owner == this);
		public static void print (object message) => Console.WriteLine (message);

		internal void Send (string methodName) => GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, null);
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float drag, angularVelocity;
		Vector2 force;
		float torque;

		public void AddForce (Vector2 force) => this.force += force;
		public void AddTorque (float torque) => this.torque += torque;

		/// <summary>
		/// No gravity is applied here, unlike a Unity Rigidbody2D, whose default gravity scale of 1
		/// pulls it down.
		/// </summary>
		internal void Step (float step) {
			velocity = (velocity + force * step) * (1 / (1 + drag * step));
			angularVelocity += torque * step;
			force = Vector2.zero;
			torque = 0;
			transform.position += (Vector3) (velocity * step);
			transform.eulerAngles.z += angularVelocity * step;
		}
	}

	public class Camera : Component {
		public float depth;
		public static Camera main => GameObject.scene.Find (g => g.tag == "MainCamera")?.GetComponent<Camera> ();
	}

	public class SpriteRenderer : Component {
		public Color color;
	}

	public class LineRenderer : Component {
		public Color startColor, endColor;
		public float widthMultiplier = 1;
		public Vector3 [] positions;
		public void SetPositions (Vector3 [] positions) => this.positions = positions;
	}

	public class ParticleSystem : Component {
		public float emissionRate, startSize;
	}

	public class WaitForEndOfFrame { }

	public class SerializeField : Attribute { }

	// The frame loop that Unity runs: Start, FixedUpdate with a physics step for each 0.02 s of scaled time, clicks, Update, coroutines.
	public static class PlayerLoop {
		public const float fixedDeltaTime = 0.02f;
		internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new ();
		static float fixedTime;

		public static void Reset () {
			GameObject.scene.Clear ();
			coroutines.Clear ();
			Input.last.Clear ();
			Time.timeScale = 1;
			fixedTime = 0;
		}

		public static void Frame (GameObject clicked = null) {
			Each<MonoBehaviour> (b => { if (!b.started) { b.started = true; b.Send ("Start"); } });
			Time.deltaTime = fixedDeltaTime * Time.timeScale;
			for (fixedTime += Time.deltaTime; fixedTime >= fixedDeltaTime; fixedTime -= fixedDeltaTime) {
				Send ("FixedUpdate");
				Each<Rigidbody2D> (r => r.Step (fixedDeltaTime));
			}
			clicked?.SendMessage ("OnMouseUp");
			Send ("Update");
			// Each coroutine resumes after Update of the next frame whatever it yields, so one
			// yielding WaitForEndOfFrame waits a whole frame, where Unity resumes it at the end of
			// the same frame.
			foreach (var c in coroutines.ToArray ()) {
				if (coroutines.Contains (c) && !c.routine.MoveNext ()) {
					coroutines.Remove (c);
				}
			}
			Input.last = new HashSet<string> (Input.held);
		}

		static void Send (string methodName) => Each<MonoBehaviour> (b => { if (b.started) b.Send (methodName); });

		static void Each<T> (Action<T> action) {
			for (int index = 0; index < GameObject.scene.Count; index++) {
				foreach (var component in GameObject.scene [index].components.OfType<T> ()) {
					action (component);
				}
			}
		}
	}
}
