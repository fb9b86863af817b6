// Stand-in for the Unity engine's runtime services: Time, Input, Random, Debug, Application, Screen,
// SystemInfo, QualitySettings and PlayerPrefs (kept in a file under persistentDataPath). Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Returns the raw deltaTime, unlike Unity, which smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float time { get { return (float)Host.time; } }
		public static int frameCount { get { return (int)Host.frame; } }
		public static float timeScale = 1f;
	}

	public enum KeyCode { None, Space, Return, Escape, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public static class Input
	{
		internal static bool mouseDown;
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
		/// <summary>True for the one frame after the host taps.</summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random();
		/// <summary>max excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>max included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Writes to standard output exactly as Log does, unlike Unity, which marks the entry as an
		/// error.
		/// </summary>
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public enum SystemLanguage { Arabic, Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, ChineseSimplified, ChineseTraditional, Unknown }

	public static class Application
	{
		static string dataPath;
		/// <summary>A folder for the game under the user's config folder, unless the host points it elsewhere.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null) dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ring-game");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			internal set { dataPath = value; }
		}
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static int targetFrameRate = -1;
		public static SystemLanguage systemLanguage { get { return Host.Language; } }
		/// <summary>
		/// Only prints the URL, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 unless code assigns new values, unlike Unity, where these are
		/// read-only and report the real screen.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public static class SystemInfo
	{
		public static int processorCount { get { return Host.Cores ?? Environment.ProcessorCount; } }
		/// <summary>In megabytes.</summary>
		public static int systemMemorySize { get { return Host.MemoryMB ?? (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}

	public static class QualitySettings
	{
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
	}

	/// <summary>Kept in persistentDataPath/PlayerPrefs.txt, one "key=int:value" or "key=string:value" a line.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;
		static bool dirty;

		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != File)
				{
					loadedFrom = File;
					values = new Dictionary<string, string>();
					if (System.IO.File.Exists(loadedFrom))
						foreach (string line in System.IO.File.ReadAllLines(loadedFrom))
						{
							int eq = line.IndexOf('=');
							if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
						}
				}
				return values;
			}
		}
		static string Get(string key, string kind) { return Values.TryGetValue(key, out string v) && v.StartsWith(kind + ":") ? v.Substring(kind.Length + 1) : null; }
		static void Set(string key, string kind, string value) { Values[key] = kind + ":" + value; dirty = true; }

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v); }
		public static void SetInt(string key, int value) { Set(key, "int", value.ToString()); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, "string") ?? defaultValue; }
		/// <summary>
		/// Newlines become spaces, unlike Unity, which stores the string as given.
		/// </summary>
		public static void SetString(string key, string value) { Set(key, "string", value.Replace("\n", " ")); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		/// <summary>Written at the end of each frame.</summary>
		internal static void Flush()
		{
			if (!dirty || values == null) return;
			dirty = false;
			System.IO.File.WriteAllLines(loadedFrom, values.Select(kv => kv.Key + "=" + kv.Value));
		}
	}
}
