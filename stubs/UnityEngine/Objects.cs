// Stand-in for the Unity engine: the objects of a scene and their components. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name { get; set; }

		/// <summary>The object leaves the scene at the end of the frame in which its delay, in game time, has run out.</summary>
		public static void Destroy(Object obj, float t = 0.0f) {
			var g = (GameObject)obj;
			float due = Engine.time + t;
			if(!Engine.dying.TryGetValue(g, out float d) || due < d) {
				Engine.dying[g] = due;
			}
		}

		/// <summary>Clones the original's object into the scene with its components and their public fields; fields that
		/// point into the original point into the clone.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var from = original as GameObject ?? ((Component)original).gameObject;
			var to = new GameObject(from.name + "(Clone)") { tag = from.tag };
			var map = new Dictionary<Object, Object> { [from] = to, [from.transform] = to.transform };
			foreach(var c in from.components.Skip(1)) {
				map[c] = to.Add(c.GetType());
			}
			foreach(var (src, dst) in map) {
				foreach(var f in src.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					object v = f.GetValue(src);
					f.SetValue(dst, v is Object o && map.TryGetValue(o, out var m) ? m : v);
				}
			}
			to.transform.position = position;
			to.transform.rotation = rotation;
			return map[original];
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }

		/// <summary>A new object joins the scene; the host takes a prefab out of Engine.scene.</summary>
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)Add(typeof(T));
		}

		internal Component Add(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.scene.Find(g => g.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class Transform : Component {
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; }
		public Vector3 up => new Vector3(0, 1, 0);
		public Vector3 right => new Vector3(1, 0, 0);
	}

	/// <summary>Touches another collider where their circles in x and y overlap.</summary>
	public class Collider : Component {
		public float radius;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float panStereo;
		public bool isPlaying { get; private set; }

		/// <summary>Records the clip's name and pan in Engine.sounds, as started.</summary>
		public void Play() {
			if(clip != null) {
				isPlaying = true;
				Engine.sounds.Add((clip.name, panStereo));
			}
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class AudioClip : Object {
	}

	public class Texture : Object {
	}

	public class GUITexture : Behaviour {
		public Color color;
	}

	public class Camera : Behaviour {
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
	}

	public struct Quaternion {
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1, 1, 1, 1);
		public static Color black => new Color(0, 0, 0, 1);
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}
}
