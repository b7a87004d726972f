// Stand-in for the Unity engine: the scene and the frame loop that Unity runs for the scripts, stepped by the host,
// which also presses the pointer, reads what was drawn and heard, and builds the levels.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static readonly List<GameObject> scene = new List<GameObject>();
		/// <summary>The builders of the levels that Application.LoadLevel loads, by index.</summary>
		public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		/// <summary>The clips started, with their pan, until the host clears them.</summary>
		public static readonly List<(string clip, float pan)> sounds = new List<(string, float)>();
		/// <summary>The texts and texture names that the GUI drew in the last frame.</summary>
		public static readonly List<string> drawn = new List<string>();
		/// <summary>The game time: the sum of the frames' deltaTime.</summary>
		public static float time;
		public static bool quit;
		internal static bool pressed, released;
		internal static int levelToLoad = -1;
		internal static readonly Dictionary<GameObject, float> dying = new Dictionary<GameObject, float>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>Empties the scene, then builds the level.</summary>
		public static void Load(int level) {
			scene.Clear();
			dying.Clear();
			touching.Clear();
			levels[level]();
		}

		/// <summary>Presses the pointer at a screen point (y from the bottom) for the next frame.</summary>
		public static void Press(float x, float y) {
			Input.mousePosition = new Vector3(x, y, 0);
			pressed = true;
		}

		public static void Release(float x, float y) {
			Input.mousePosition = new Vector3(x, y, 0);
			released = true;
		}

		public static void Step(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			var all = scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			var fresh = all.Where(b => !b.started).ToList();
			fresh.ForEach(b => Send(b, "Awake"));
			foreach(var b in fresh) {
				b.started = true;
				Send(b, "Start");
			}
			all.ForEach(b => Send(b, "Update"));
			var colliders = scene.SelectMany(g => g.components).OfType<Collider>().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for(int i = 0; i < colliders.Count; i++) {
				for(int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					Vector3 d = a.transform.position - b.transform.position;
					if(d.x * d.x + d.y * d.y >= (a.radius + b.radius) * (a.radius + b.radius)) {
						continue;
					}
					now.Add((a, b));
					if(!touching.Contains((a, b))) {
						Tell(a.gameObject, b);
						Tell(b.gameObject, a);
					}
				}
			}
			touching = now;
			drawn.Clear();
			all.ForEach(b => Send(b, "OnGUI"));
			foreach(var g in dying.Where(e => e.Value <= time).Select(e => e.Key).ToList()) {
				dying.Remove(g);
				scene.Remove(g);
			}
			if(levelToLoad >= 0) {
				int level = levelToLoad;
				levelToLoad = -1;
				Load(level);
			}
			pressed = released = false;
		}

		static void Tell(GameObject g, Collider other) {
			foreach(var b in g.components.OfType<MonoBehaviour>().ToList()) {
				Send(b, "OnTriggerEnter", other);
			}
		}

		/// <summary>Calls the message by name, private ones included, as Unity does.</summary>
		static void Send(MonoBehaviour b, string message, params object[] args) {
			b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
		}
	}
}
