// Stand-in for Unity's Time, Input, Screen, SystemInfo, Application, Debug, PlayerPrefs and Resources. The host sets
// what a device would (input, screen size, platform, the prefs file, the Resources folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer, Android }
	public enum ScreenOrientation { LandscapeLeft, LandscapeRight }
	public enum DeviceOrientation { Portrait, LandscapeLeft, LandscapeRight }
	public enum KeyCode { None, Escape, LeftShift, C, D, E, F, H, K, L, N, O, P, S, T, V, X, Mouse0 }

	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup, timeScale = 1, fixedDeltaTime = 0.02f;
		internal static bool inFixed;
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
		internal static void Advance(float dt) { realtimeSinceStartup += dt; deltaTime = dt * timeScale; time += deltaTime; }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static void Reset() { held.Clear(); up.Clear(); mousePosition = Vector3.zero; deviceOrientation = DeviceOrientation.LandscapeLeft; Screen.orientation = ScreenOrientation.LandscapeLeft; }
		internal static void EndFrame() => up.Clear();

		/// <summary>The host presses or releases a key (Mouse0 is the touch) before a frame.</summary>
		public static void Set(KeyCode k, bool pressed)
		{
			if (pressed) held.Add(k);
			if (!pressed && held.Remove(k)) up.Add(k);
		}
		/// <summary>
		/// Unknown key names give KeyCode.None here, so GetKey and GetKeyUp by name return false
		/// for them, while Unity throws an ArgumentException for a key name it does not know.
		/// </summary>
		public static KeyCode ToKey(string name) => Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) ? k : KeyCode.None;
		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyUp(KeyCode k) => up.Contains(k);
		public static bool GetKey(string k) => GetKey(ToKey(k));
		public static bool GetKeyUp(string k) => GetKeyUp(ToKey(k));
		/// <summary>
		/// Only button 0 is backed, by KeyCode.Mouse0; buttons 1 and 2 always read false here,
		/// whereas Unity reports the right and middle mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int b) => b == 0 && GetKey(KeyCode.Mouse0);
		public static bool GetMouseButtonUp(int b) => b == 0 && GetKeyUp(KeyCode.Mouse0);
		/// <summary>
		/// Only "Fire1" is known, tied to the touch; any other name gives false, whereas Unity
		/// reads the axes set up in its Input Manager and throws for a name not set up there.
		/// </summary>
		public static bool GetButton(string b) => b == "Fire1" && GetMouseButton(0);
		public static bool GetButtonUp(string b) => b == "Fire1" && GetMouseButtonUp(0);
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Host Device";
		public static string deviceUniqueIdentifier = "host-device-0001";
	}

	public class AsyncOperation : YieldInstruction
	{
		internal float started;
		internal string level;
		/// <summary>
		/// Progress is faked: it climbs linearly with realtimeSinceStartup and reaches 1 half a
		/// second after the call (0.2 s in gives 0.4), rather than following the real loading work
		/// as in Unity.
		/// </summary>
		public float progress => Math.Min(1f, (Time.realtimeSinceStartup - started) / 0.5f);
		public bool isDone => progress >= 1f;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor => false;
		public static string loadedLevelName = "";
		public static int targetFrameRate;
		/// <summary>The host's working folder; persistentDataPath and dataPath are folders under it.</summary>
		public static string HostFolder = Path.Combine(Path.GetTempPath(), "host");
		public static string persistentDataPath => Folder("persistent");
		public static string dataPath => Folder("data");
		static string Folder(string n) { string p = Path.Combine(HostFolder, n); Directory.CreateDirectory(p); return p; }
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { started = Time.realtimeSinceStartup, level = name };
			Engine.AddWatch(() => op.isDone, () => LoadLevel(name));
			return op;
		}
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
		public static void CaptureScreenshot(string path)
		{
			string full = Path.IsPathRooted(path) ? path : Path.Combine(HostFolder, path);
			Directory.CreateDirectory(Path.GetDirectoryName(full));
			// Writes a blank PNG from Texture2D.BlankPng instead of the rendered frame that Unity
			// would capture.
			File.WriteAllBytes(full, Texture2D.BlankPng());
			Debug.Log("Screenshot " + full);
		}
	}

	public static class Debug
	{
		/// <summary>Every line the game logs also goes here, for the tests.</summary>
		public static event Action<string> Logged;
		public static void Log(object m) { string s = m?.ToString() ?? "Null"; Console.WriteLine(s); Logged?.Invoke(s); }
		/// <summary>
		/// Goes through Log unchanged, so errors are not marked apart from ordinary lines as Unity
		/// marks them.
		/// </summary>
		public static void LogError(object m) => Log(m);
		public static void LogException(Exception e) => Log(e.ToString());
		public static void DrawRay(Vector3 start, Vector3 dir, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	public static class PlayerPrefs
	{
		// Each value is kept with its type: i, f or s, and its text.
		static Dictionary<string, string[]> values = new Dictionary<string, string[]>();
		static string file;
		static bool dirty;
		static readonly System.Globalization.CultureInfo Inv = System.Globalization.CultureInfo.InvariantCulture;
		/// <summary>The file the prefs are kept in (null: kept in memory only); loads what it holds.</summary>
		public static string File
		{
			get => file;
			set
			{
				file = value; values.Clear();
				if (file != null && System.IO.File.Exists(file))
					values = JsonSerializer.Deserialize<Dictionary<string, string[]>>(System.IO.File.ReadAllText(file));
			}
		}
		internal static void Flush()
		{
			if (!dirty || file == null) return;
			dirty = false;
			System.IO.File.WriteAllText(file, JsonSerializer.Serialize(values));
		}
		static void Set(string key, string type, string v) { values[key] = new[] { type, v }; dirty = true; }
		static string Get(string key, string type) => values.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;
		public static void SetInt(string key, int v) => Set(key, "i", v.ToString(Inv));
		public static void SetFloat(string key, float v) => Set(key, "f", v.ToString("R", Inv));
		public static void SetString(string key, string v) => Set(key, "s", v ?? "");
		public static int GetInt(string key, int def = 0) => Get(key, "i") is string s ? int.Parse(s, Inv) : def;
		public static float GetFloat(string key, float def = 0) => Get(key, "f") is string s ? float.Parse(s, Inv) : def;
		public static string GetString(string key, string def = "") => Get(key, "s") ?? def;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() { values.Clear(); dirty = true; }
		public static void Save() { dirty = true; Flush(); }
	}

	public static class Resources
	{
		/// <summary>Prefabs the host registered by path.</summary>
		public static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();
		// The game's Resources folder ships inside its assembly as resources named Resources/<path>.<extension>.
		static byte[] File(string path)
		{
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
			{
				string n = a.GetManifestResourceNames().FirstOrDefault(r => r.StartsWith("Resources/" + path + ".") && r.IndexOf('/', 11 + path.Length) < 0);
				if (n == null) continue;
				using Stream s = a.GetManifestResourceStream(n);
				var m = new MemoryStream(); s.CopyTo(m); return m.ToArray();
			}
			return null;
		}
		public static Object Load(string path)
		{
			if (Registered.TryGetValue(path, out Object o)) return o;
			byte[] data = File(path);
			return data == null ? null : new TextAsset(data) { name = Path.GetFileName(path) };
		}
		public static Object Load(string path, Type t) { Object o = Load(path); return o != null && t.IsInstanceOfType(o) ? o : null; }
	}
}
