// Stand-in for the game engine's services: application, screen, device input, saved prefs, logging, camera, audio, animation, rendering, GUI, resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	/// <summary>
	/// Engine services reduced to plain fields and collections that the host sets and reads, with
	/// saved prefs kept in a tab-separated file and Resources read from disk beside the assembly.
	/// </summary>
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, tvOS }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// These are fixed values here, whereas Unity reports the running platform and whether it
		/// runs in the editor.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static int targetFrameRate = -1;
		public static string loadedLevelName => Engine.sceneName;
		/// <summary>
		/// Worked out once, when the class is first used; Unity reports the current reachability on
		/// each read.
		/// </summary>
		public static NetworkReachability internetReachability = NetworkInterface.GetAllNetworkInterfaces()
			.Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
			? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
	}

	public static class Screen
	{
		/// <summary>
		/// Stays 1920 by 1080 unless set; Unity reports the actual screen size.
		/// </summary>
		public static int width = 1920, height = 1080;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(
			File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName))).ToLowerInvariant();
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here; in Unity this is true only in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild => true;
		public static void Log(object message, Object context = null) => Console.WriteLine(message);
		public static void LogWarning(object message, Object context = null) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message, Object context = null) => Console.Error.WriteLine("Error: " + message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0, bool depthTest = true) { }
	}

	/// <summary>Saved values; kept in the file at path (none: in memory only).</summary>
	public static class PlayerPrefs
	{
		public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "robot-battle", "prefs.tsv");
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (path != null && File.Exists(path))
					foreach (var line in File.ReadAllLines(path).Select(l => l.Split('\t')))
						values[line[0]] = line[1] == "i" ? int.Parse(line[2]) : line[1] == "f" ? float.Parse(line[2], System.Globalization.CultureInfo.InvariantCulture) : (object)line[2];
				return values;
			}
		}

		/// <summary>
		/// Each set rewrites the whole file at once, unlike Unity, which writes prefs on Save or on
		/// quit.
		/// </summary>
		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		public static void Save()
		{
			if (path == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" +
				(p.Value is float f ? f.ToString(System.Globalization.CultureInfo.InvariantCulture) : p.Value)));
		}

		/// <summary>Starts over from the file at newPath, or from nothing.</summary>
		public static void Use(string newPath)
		{
			path = newPath;
			values = null;
		}

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public enum KeyCode { None, Space = 32, JoystickButton14 = 364 }

	public struct Touch { public Vector2 deltaPosition; }

	/// <summary>The device: the host sets its axes, keys and touches.</summary>
	public static class Input
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		public static readonly List<Touch> touches = new List<Touch>();
		/// <summary>
		/// An axis that was never set reads 0 here, whereas Unity throws for an axis name that is
		/// not set up.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		internal static void EndFrame() { keysDown.Clear(); keysUp.Clear(); }
		internal static void Reset() { axes.Clear(); touches.Clear(); EndFrame(); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float? aspectOverride;
		public float aspect => aspectOverride ?? (float)Screen.width / Screen.height;
		public static Camera main => Engine.objects.Where(o => o.live && o.tag == "MainCamera")
			.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float f = Screen.height / 2f / Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) * Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3(Screen.width / 2f + local.x * f / local.z, Screen.height / 2f + local.y * f / local.z, local.z);
		}
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		public float speed = 1f;
		/// <summary>
		/// The trigger stays true until it is set otherwise; nothing consumes it as a transition
		/// does in Unity.
		/// </summary>
		public void SetTrigger(string name) => parameters[name] = true;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Plays nothing aloud: it keeps what it was told to play, and a clip ends after its length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float spatialBlend;
		float end, left;
		public bool isPlaying => Time.unscaledTime < end;
		public readonly List<(AudioClip clip, float volume)> oneShots = new List<(AudioClip, float)>();
		public void Play() => end = clip == null ? 0f : Time.unscaledTime + clip.length;
		public void Pause() => (left, end) = (isPlaying ? end - Time.unscaledTime : left, 0f);
		public void UnPause() => (end, left) = (Time.unscaledTime + left, 0f);
		public void Stop() => end = left = 0f;
		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) => oneShots.Add((oneShot, volumeScale * volume));
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Sprite : Object
	{
		public Rect rect;
		public Sprite(string name, Rect rect) { this.name = name; this.rect = rect; }
	}

	public class CanvasGroup : Component { public float alpha = 1f; }
	public class Canvas : Behaviour { }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public class GUIStyleState { public Color textColor = Color.black; }
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public FontStyle fontStyle;
	}

	/// <summary>Draws nothing: the last labels drawn are kept.</summary>
	public static class GUI
	{
		public static int depth;
		public static readonly List<string> labels = new List<string>();
		public static void Label(Rect position, string text, GUIStyle style)
		{
			labels.Add(text);
			if (labels.Count > 100) labels.RemoveAt(0);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	/// <summary>Loads files shipped in a Resources folder beside the game's assembly.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			// Only text assets are made, so any other T gives null; a missing Resources folder
			// throws here, where Unity returns null.
			var file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) } as T;
		}
	}
}
