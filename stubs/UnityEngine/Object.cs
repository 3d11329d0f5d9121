// Stand-in for the Unity engine: the scene's objects, their components and transforms. It draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static Object Instantiate(Object original) => Instantiate(original, Vector3.zero, Quaternion.identity);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var g = Copy((GameObject)original);
			g.name += "(Clone)";
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}

		/// <summary>
		/// Only component types are copied, so each clone's fields start at their defaults, unlike
		/// Unity, which copies serialized field values.
		/// </summary>
		static GameObject Copy(GameObject original) {
			var g = new GameObject(original.name);
			foreach(var c in original.components.Skip(1)) g.Add(c.GetType());
			foreach(var t in original.transform.children) Copy(t.gameObject).transform.parent = g.transform;
			foreach(var m in g.components.OfType<MonoBehaviour>()) m.Send("Awake");
			return g;
		}

		/// <summary>
		/// Removal is immediate here, while Unity destroys the object at the end of the current
		/// frame.
		/// </summary>
		public static void Destroy(Object o) {
			if(o is Component c) { c.gameObject.components.Remove(c); return; }
			var g = (GameObject)o;
			GameObject.scene.Remove(g);
			foreach(var t in g.transform.children) Destroy(t.gameObject);
		}

		public static void DestroyImmediate(Object o) => Destroy(o);

		public static void DontDestroyOnLoad(Object o) => ((Component)o).gameObject.kept = true;

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

		public static Object[] FindObjectsOfType(Type type) {
			var found = GameObject.scene.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			var typed = Array.CreateInstance(type, found.Length);
			found.CopyTo(typed, 0);
			return (Object[])typed;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			scene.Add(this);
			transform = (Transform)Add(typeof(Transform));
		}

		internal Component Add(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component {
			var c = (T)Add(typeof(T));
			(c as MonoBehaviour)?.Send("Awake");
			return c;
		}

		public static GameObject Find(string name) => scene.Find(g => g.name == name);

		public static GameObject CreatePrimitive(PrimitiveType type) {
			var g = new GameObject(type.ToString());
			g.Add(typeof(Renderer));
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		internal bool started;

		internal void Send(string message) =>
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
	}

	public class Transform : Component {
		Transform up;
		Vector3 local;
		Quaternion turn;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localScale;

		public Transform parent {
			get => up;
			set { up = value; value.children.Add(this); }
		}

		public Vector3 position {
			get => up == null ? local : up.position + local;
			set => local = up == null ? value : value - up.position;
		}

		public Quaternion rotation {
			// A child returns its parent's rotation and ignores its own, unlike Unity, which
			// combines the two.
			get => up == null ? turn : up.rotation;
			set => turn = value;
		}

		public Vector3 forward => rotation * Vector3.forward;

		public Transform Find(string name) => children.Find(t => t.gameObject.name == name);
	}
}
