// Stand-in for the Unity engine: value types, Debug, Application, Screen, Time, Random, Mathf,
// PlayerPrefs (a file in the data folder), Resources, the yield instructions, audio, rendering and
// the Android device calls of GetAppVersionUtils.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public class AsyncOperation : YieldInstruction { }

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>
		/// The stack trace handed to logMessageReceived is always empty here, whereas Unity passes
		/// the calling stack for logged messages.
		/// </summary>
		public static void Log(object message) { Report(Text(message), "", LogType.Log); }
		public static void LogError(object message) { Report(Text(message), "", LogType.Error); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		internal static void Report(string message, string stackTrace, LogType type)
		{
			Console.WriteLine(type == LogType.Log ? message : "[" + type + "] " + message);
			Application.Raise(message, stackTrace, type);
		}
	}

	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, Unknown = 42 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		internal static void Raise(string message, string stackTrace, LogType type)
		{
			LogCallback handlers = logMessageReceived;
			if (handlers != null) handlers(message, stackTrace, type);
		}

		internal static void Reset() { logMessageReceived = null; }

		public static int targetFrameRate = -1;
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }
		/// <summary>
		/// Always Android in this stub, whatever the host runs on, unlike Unity, which reports the
		/// real platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-client");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>Follows the process culture (LANG); English when it is unknown.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				if (lang == "iv") lang = (Environment.GetEnvironmentVariable("LANG") ?? "en").Split('_', '.', '-')[0];
				try { return (SystemLanguage)Enum.Parse(typeof(SystemLanguage), new CultureInfo(lang).EnglishName.Split(' ')[0]); }
				catch (Exception) { return SystemLanguage.English; }
			}
		}

		public static void LoadLevel(string name) { Engine.RequestScene(name); }

		/// <summary>The device would open the browser; here the URL is printed.</summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1080 by 1920 portrait screen in this stub, whereas Unity reports the current
		/// window or display size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class Time
	{
		/// <summary>Game time: a fixed step of 1/60 s each frame.</summary>
		public static float time { get { return Engine.time; } }
		/// <summary>
		/// A fixed 1/60 s in this stub whatever the real frame took, unlike Unity, where it is the
		/// measured time of the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
	}

	/// <summary>Typed values kept in PlayerPrefs.json in the data folder: read on first use, written by Save.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
						values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
				return values;
			}
		}

		internal static void Reset() { values = null; }

		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}

	public static class Resources
	{
		static readonly string[] imageTypes = { ".png", ".jpg", ".jpeg", ".psd", ".tga" };

		/// <summary>Prefabs the host registered by path; sprites from the placeholder files under Resources/.</summary>
		public static Object Load(string path)
		{
			Object asset = Engine.LoadAsset(path);
			if (asset != null) return asset;
			string file = imageTypes.Select(ext => Path.Combine(AppContext.BaseDirectory, "Resources", path + ext)).FirstOrDefault(File.Exists);
			if (file == null) return null;
			// Gives an empty Sprite that has only a name and no image data, unlike a sprite that
			// Unity loads.
			return Engine.assets[path] = new Sprite { name = Path.GetFileNameWithoutExtension(file) };
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public class Sprite : Object { }
	public class AssetBundle : Object { }

	public class AudioClip : Object
	{
		internal float length;
		/// <summary>Host: a blank clip of the given length in seconds.</summary>
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public bool loop, mute;
		public float volume = 1;
		public AudioClip clip;
		float startedAt = -1;

		/// <summary>True from Play until Stop or, for a clip that does not loop, until its length has passed.</summary>
		public bool isPlaying { get { return startedAt >= 0 && clip != null && (loop || Time.time - startedAt < clip.length); } }
		/// <summary>
		/// Plays no sound in this stub; it only records the start time that isPlaying measures
		/// against.
		/// </summary>
		public void Play() { startedAt = Time.time; }
		public void Stop() { startedAt = -1; }
		internal override string Describe() { return isPlaying ? "[playing " + clip.name + "]" : null; }
	}

	public class Animator : Behaviour { }

	public class Renderer : Component
	{
		/// <summary>Host: the size the sprite covers.</summary>
		public Vector3 size;
		public Bounds bounds { get { return new Bounds { size = size }; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		internal override string Describe() { return string.Format(CultureInfo.InvariantCulture, "[alpha {0:0.00}]", color.a); }
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
	}

	public static class Handheld
	{
		/// <summary>The device would vibrate; here it is printed.</summary>
		public static void Vibrate() { Console.WriteLine("Handheld.Vibrate"); }
	}

	/// <summary>The Android device: answers the chain that reads the installed version name
	/// (APP_VERSION, default 1.0.0) and nothing else.</summary>
	public class AndroidJavaObject
	{
		readonly string javaClass;
		internal AndroidJavaObject(string javaClass) { this.javaClass = javaClass; }

		public T Get<T>(string fieldName) { return (T)Answer("." + fieldName); }
		public T GetStatic<T>(string fieldName) { return (T)Answer("." + fieldName); }
		/// <summary>
		/// The arguments are ignored; only the package-info chain listed below answers, and any
		/// other class or member throws, where a real device would run the Java method.
		/// </summary>
		public T Call<T>(string methodName, params object[] args) { return (T)Answer(methodName); }

		object Answer(string member)
		{
			switch (javaClass + " " + member)
			{
				case "com.unity3d.player.UnityPlayer .currentActivity": return new AndroidJavaObject("android.app.Activity");
				case "android.app.Activity getApplicationContext": return new AndroidJavaObject("android.content.Context");
				case "android.content.Context getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
				case "android.content.Context getPackageName": return "com.example.game";
				case "android.content.pm.PackageManager getPackageInfo": return new AndroidJavaObject("android.content.pm.PackageInfo");
				case "android.content.pm.PackageInfo .versionName": return Environment.GetEnvironmentVariable("APP_VERSION") ?? "1.0.0";
				default: throw new InvalidOperationException("java.lang.NoSuchMethodError: " + javaClass + " " + member);
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
