// Stand-in for the Unity engine: its static services, as far as the game's scripts call them.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		/// <summary>The frame's seconds times timeScale, so 0 while frozen.</summary>
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1.0f;
	}

	public static class Input {
		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && Engine.pressed;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && Engine.released;
		}
	}

	public enum ScreenOrientation { Portrait }

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	/// <summary>The host sets the size.</summary>
	public static class Screen {
		public static int width, height;
		public static ScreenOrientation orientation;
		public static int sleepTimeout;
	}

	public enum TextAnchor { UpperCenter }

	public enum ScaleMode { ScaleToFit }

	public class GUIStyle {
		public int fontSize;
		public TextAnchor alignment;
	}

	public class GUISkin {
		public GUIStyle button = new GUIStyle();
		public GUIStyle label = new GUIStyle();
	}

	/// <summary>Draws nothing: what it would draw is recorded in Engine.drawn. GUI y counts from the top.</summary>
	public static class GUI {
		public static GUISkin skin = new GUISkin();
		public static int depth;
		public static Color color, backgroundColor;

		/// <summary>True in the frame the pointer is released inside position.</summary>
		public static bool Button(Rect position, Texture image, GUIStyle style) {
			Engine.drawn.Add(image.name);
			float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
			return Engine.released && x >= position.x && x < position.x + position.width && y >= position.y && y < position.y + position.height;
		}

		public static void Label(Rect position, string text) {
			Engine.drawn.Add(text);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) {
			Engine.drawn.Add(image.name);
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public static float GetFloat(string key) {
			return values.TryGetValue(key, out float v) ? v : 0.0f;
		}

		public static void SetFloat(string key, float value) {
			values[key] = value;
		}
	}

	public static class Application {
		public static void Quit() {
			Engine.quit = true;
		}

		/// <summary>The level is loaded at the end of the frame.</summary>
		public static void LoadLevel(int index) {
			Engine.levelToLoad = index;
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}

		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Mathf {
		public static float Abs(float f) {
			return Math.Abs(f);
		}
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {
		}
	}
}
