// Does the Unity player's part: builds the level that the scene would hold, runs the frames, feeds input and shows the screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program {
	/// <summary>
	/// Scorecanvas is added after the score and time texts, so they already exist when AddComponent
	/// sends its Awake.
	/// </summary>
	static void Level() {
		new GameObject("Globals").AddComponent<Globals>();
		new GameObject("Ground").AddComponent<BeginLevel>();
		var canvas = new GameObject("Canvas");
		foreach(var name in new[] { "score", "time" }) {
			var t = new GameObject(name);
			t.transform.parent = canvas.transform;
			t.AddComponent<Text>();
		}
		canvas.AddComponent<Scorecanvas>();
	}

	/// <summary>
	/// The extra frame runs every Start before the first Show.
	/// </summary>
	public static void Boot() {
		Application.Boot(Level);
		Application.Frame();
	}

	/// <summary>
	/// Each frame advances time by 0.02 s, so 1 second runs 50 frames and 2 seconds run 100.
	/// </summary>
	public static void Wait(float seconds) {
		for(var i = 0; i < Math.Round(seconds / 0.02f); ++i) Application.Frame();
	}

	/// <summary>
	/// The key counts as down for this one frame only, since Frame clears Input.down after Update.
	/// </summary>
	public static void Press(KeyCode key) {
		Input.down.Add(key);
		Application.Frame();
	}

	public static void Click() {
		((Button)Object.FindObjectOfType(typeof(Button))).onClick.Invoke();
		Application.Frame();
	}

	static void Main() {
		Boot();
		Show();
		// Reads commands until input ends; an unknown or malformed line, or a click with no
		// Button, goes to standard error and skips the Show.
		for(string line; (line = Console.ReadLine()) != null;) {
			switch(line.Split(' ')) {
				case ["wait", var s] when float.TryParse(s, out var seconds):
					Wait(seconds);
					break;
				// An axis keeps its value for later frames until another axis command sets it.
				case ["axis", var axis, var v] when axis is "Vertical" or "Horizontal" && float.TryParse(v, out var value):
					Input.axes[axis] = value;
					break;
				case ["key", var k] when Enum.TryParse<KeyCode>(k, out var key):
					Press(key);
					break;
				case ["click"] when Object.FindObjectOfType(typeof(Button)) != null:
					Click();
					break;
				default:
					Console.Error.WriteLine("unknown command: " + line);
					continue;
			}
			Show();
		}
	}

	static void Show() {
		foreach(Text t in Object.FindObjectsOfType(typeof(Text))) Console.WriteLine(Path(t.transform) + ": " + t.text);
		// Each object with a Rigidbody or Renderer is printed once, with its position to two
		// decimals and its material name.
		foreach(var g in Object.FindObjectsOfType(typeof(Component)).Where(c => c is Rigidbody or Renderer).Select(c => ((Component)c).gameObject).Distinct()) {
			var p = g.transform.position;
			Console.WriteLine($"{Path(g.transform)} ({p.x:F2}, {p.y:F2}, {p.z:F2}) {g.GetComponent<Renderer>()?.material?.name}");
		}
	}

	/// <summary>
	/// Joins the names from the root down, such as Canvas/score.
	/// </summary>
	static string Path(Transform t) => (t.parent == null ? "" : Path(t.parent) + "/") + t.gameObject.name;
}
