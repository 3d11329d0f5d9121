// Stand-in for the Unity engine: the player's loop, input, time, assets and physics without collisions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public enum KeyCode { Escape }
	public enum PrimitiveType { Cube }

	public static class Application {
		static Action[] levels;
		public static int loadedLevel;

		public static void Boot(params Action[] builders) {
			GameObject.scene.Clear();
			Time.time = 0;
			Input.axes.Clear();
			levels = builders;
			LoadLevel(0);
		}

		public static void LoadLevel(int level) {
			GameObject.scene.RemoveAll(g => !g.kept);
			loadedLevel = level;
			levels[level]();
		}

		/// <summary>
		/// Update runs exactly once per 0.02 s physics step here, while Unity runs Update once per
		/// rendered frame, apart from FixedUpdate.
		/// </summary>
		public static void Frame() {
			for(MonoBehaviour[] fresh; (fresh = Live<MonoBehaviour>().Where(m => !m.started).ToArray()).Length > 0;)
				foreach(var m in fresh) { m.started = true; m.Send("Start"); }
			foreach(var m in Live<MonoBehaviour>()) m.Send("FixedUpdate");
			foreach(var r in Live<Rigidbody>()) r.Step(0.02f);
			foreach(var m in Live<MonoBehaviour>()) m.Send("Update");
			Input.down.Clear();
			Time.time += 0.02f;
		}

		static T[] Live<T>() => (T[])(object)Object.FindObjectsOfType(typeof(T));
	}

	public static class Time {
		public static float time { get; internal set; }
	}

	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	}

	public static class Resources {
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>
		/// The type is ignored here, unlike Unity, which returns only an asset of that type.
		/// </summary>
		public static Object Load(string path, Type type) => Load(path);

		public static Object Load(string path) {
			if(loaded.TryGetValue(path, out var asset)) return asset;
			var file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path);
			if(File.Exists(file + ".mat")) asset = new Material { name = Path.GetFileName(path) };
			else if(File.Exists(file + ".prefab")) asset = Prefab(File.ReadAllLines(file + ".prefab"));
			return loaded[path] = asset;
		}

		static GameObject Prefab(string[] lines) {
			var at = new Transform[lines.Length];
			foreach(var line in lines) {
				var depth = line.Length - line.TrimStart('\t').Length;
				var words = line.Trim().Split(' ');
				var g = new GameObject(words[0]);
				foreach(var c in words.Skip(1)) g.Add(typeof(Object).Assembly.GetTypes().First(t => t.Name == c));
				if(depth > 0) g.transform.parent = at[depth - 1];
				at[depth] = g.transform;
			}
			Object.Destroy(at[0].gameObject);
			return at[0].gameObject;
		}
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
		public static float value => (float)random.NextDouble();
	}

	public static class Mathf {
		public static int Min(int a, int b) => Math.Min(a, b);
		public static float Pow(float f, float p) => MathF.Pow(f, p);
		public static float Abs(float f) => Math.Abs(f);
	}

	public class Material : Object {
	}

	public class Renderer : Component {
		public Material material;
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		Vector3 force, torque;

		public Vector3 position {
			get => transform.position;
			set => transform.position = value;
		}

		public void AddForce(Vector3 f) => force += f;

		public void AddForceAtPosition(Vector3 f, Vector3 at) {
			var r = at - position;
			force += f;
			torque += new Vector3(r.y * f.z - r.z * f.y, r.z * f.x - r.x * f.z, r.x * f.y - r.y * f.x);
		}

		public void AddRelativeTorque(Vector3 t) => torque += transform.rotation * t;

		/// <summary>
		/// Forces change velocity directly, with no mass or gravity, and angular velocity never
		/// turns the transform, unlike Unity's Rigidbody.
		/// </summary>
		internal void Step(float dt) {
			velocity += dt * force;
			angularVelocity += dt * torque;
			position += dt * velocity;
			force = torque = Vector3.zero;
		}
	}
}
