// Stand-in for Unity (UnityEngine), not Unity itself: the values, time, screen, input, storage and log
// that the game's scripts, the example and the tests use, and no more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		/// <summary>
		/// A zero vector gives NaN here; Unity returns the zero vector when the length is too small
		/// to normalize.
		/// </summary>
		public Vector3 normalized => this * (1 / MathF.Sqrt(x * x + y * y + z * z));
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect {
		/// <summary>
		/// The arguments are dropped here; Unity's Rect keeps its position and size.
		/// </summary>
		public Rect(float x, float y, float width, float height) { }
	}

	public static class Mathf {
		public static float Max(float a, float b) => Math.Max(a, b);
		public static int Min(int a, int b) => Math.Min(a, b);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Abs(float f) => Math.Abs(f);
		public static float Sign(float f) => f < 0 ? -1 : 1;
		public static bool IsPowerOfTwo(int value) => (value & (value - 1)) == 0;
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad => time;
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 540 by 960 in this stub; Unity reports the real screen size.
		/// </summary>
		public static int width => 540;
		public static int height => 960;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		internal static Touch? touch;
		internal static bool escape;
		public static int touchCount => touch == null ? 0 : 1;
		/// <summary>
		/// Any index gives the single touch here, and GetKeyDown reports the escape flag for any
		/// key; Unity checks both the index and the key.
		/// </summary>
		public static Touch GetTouch(int index) => touch.Value;
		public static bool GetKeyDown(KeyCode key) => escape;
	}

	public static class Application {
		public static event Action quitting;
		public static void Quit() => quitting?.Invoke();
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	// kept in a file: each key and its value on a line
	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		internal static void Load(string path) {
			file = path;
			values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		}

		public static bool HasKey(string key) => values.ContainsKey(key);
		/// <summary>
		/// A missing key throws here; Unity's GetInt and GetString return a default instead.
		/// </summary>
		public static int GetInt(string key) => int.Parse(values[key]);
		public static string GetString(string key) => values[key];
		public static void SetInt(string key, int value) => SetString(key, value.ToString());
		public static void SetString(string key, string value) { values[key] = value; Save(); }
		public static void Save() {
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
		}
	}
}

namespace UnityEngine.Audio {
	public class AudioMixerSnapshot {
		public void TransitionTo(float timeToReach) { }
	}
}
