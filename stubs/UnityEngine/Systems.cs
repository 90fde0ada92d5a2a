// A stand-in for the Unity engine: time, input, screen, application, logging, random numbers,
// saved settings, vibration and the immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime;
		/// <summary>
		/// This is a constant here; Unity's Time.fixedDeltaTime can be set.
		/// </summary>
		public const float fixedDeltaTime = 0.02f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];
		static bool button, buttonDown;
		static List<KeyCode> keysDown = new List<KeyCode>();
		public static Vector3 mousePosition;

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static bool GetMouseButton(int b) { return b == 0 && button; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && buttonDown; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		/// <summary>The host's hook: this frame's touches; the first one also drives mouse button 0.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			current = touches;
			bool held = touches.Length > 0 && touches[0].phase != TouchPhase.Ended && touches[0].phase != TouchPhase.Canceled;
			if (touches.Length > 0) mousePosition = touches[0].position;
			buttonDown = held && !button;
			button = held;
		}
		/// <summary>The host's hook: a key pressed in this frame.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		internal static void EndFrame() { buttonDown = false; keysDown.Clear(); }
	}

	public static class Screen
	{
		public static int width = 640, height = 1136;
	}

	public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, Danish, English, French, German, Italian, Japanese, Russian, Spanish, Swedish, Unknown }

	public static class Application
	{
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		/// <summary>Raised by Quit, for the host to read.</summary>
		public static bool quitRequested;
		public static bool isPlaying { get { return true; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static void Quit() { quitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Random
	{
		/// <summary>
		/// The seed is 0, so every run repeats one sequence until InitState is called; Unity seeds
		/// its generator from an arbitrary value at start.
		/// </summary>
		static System.Random random = new System.Random(0);
		public static void InitState(int seed) { random = new System.Random(seed); }
		public static float value { get { return (float)random.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	/// <summary>Settings kept in a file beside the running assembly, read back on first use.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, float> values;
		static string path { get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); } }

		static Dictionary<string, float> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, float>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							string[] kv = line.Split('=');
							values[kv[0]] = float.Parse(kv[1], CultureInfo.InvariantCulture);
						}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static float GetFloat(string key, float defaultValue) { return HasKey(key) ? Values[key] : defaultValue; }
		/// <summary>
		/// Ints are stored as floats and cut back by the cast, so ints beyond float precision come
		/// back changed; Unity stores ints as ints.
		/// </summary>
		public static int GetInt(string key, int defaultValue) { return HasKey(key) ? (int)Values[key] : defaultValue; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save()
		{
			File.WriteAllLines(path, Values.Select(kv => kv.Key + "=" + kv.Value.ToString("R", CultureInfo.InvariantCulture)));
		}
		internal static void Forget() { values = new Dictionary<string, float>(); }
	}

	public static class Handheld
	{
		public static int vibrations;
		public static void Vibrate() { vibrations++; }
	}

	public static class GUI
	{
		public static Color color;
		/// <summary>Nothing is drawn; the last label's text is kept.</summary>
		public static string lastLabel;
		public static void Label(Rect position, string text) { lastLabel = text; }
	}

	public class GUIText : Behaviour
	{
		public string text;
		public Color color;
	}
}
