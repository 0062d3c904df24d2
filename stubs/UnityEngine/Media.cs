// Stand-in for Unity's animation, audio, rendering, camera, immediate GUI, networking and device types. Animation
// clips carry the events the host gives them and fire them as the clip passes their time; rendering draws nothing
// (art is a blank placeholder); audio is silent; WWW is a real HTTP GET.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public object parameter;
		public AnimationEvent(float time, string functionName, object parameter = null) { this.time = time; this.functionName = functionName; this.parameter = parameter; }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		public readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public AnimationClip(string name, float length = 1f, WrapMode wrap = WrapMode.Once) { this.name = name; this.length = length; wrapMode = wrap; }
		public void AddEvent(AnimationEvent e) => events.Add(e);
	}

	public class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public float time, speed = 1;
		public bool enabled;
		public WrapMode wrapMode;
		public string name => clip.name;
		public float normalizedTime { get => time / clip.length; set => time = value * clip.length; }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState current;
		readonly Queue<string> queued = new Queue<string>();

		internal override void Cloned() { states = new Dictionary<string, AnimationState>(); current = null; }
		AnimationState State(string name)
		{
			if (states.TryGetValue(name, out AnimationState s)) return s;
			AnimationClip c = clips.FirstOrDefault(k => k && k.name == name) ?? (clip && clip.name == name ? clip : null);
			if (c == null) return null;
			return states[name] = new AnimationState { clip = c, wrapMode = c.wrapMode };
		}
		public AnimationState this[string name] => State(name);
		public bool isPlaying => current != null && current.enabled;
		public bool IsPlaying(string name) => isPlaying && current.name == name;
		public bool Play() => clip ? Play(clip.name) : false;
		/// <summary>
		/// The mode argument is ignored here: any playing state is always stopped and the named one
		/// restarts from time 0. Unity's StopSameLayer stops only states on the same layer.
		/// </summary>
		public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = State(name);
			if (s == null) { Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			queued.Clear();
			if (current != null) current.enabled = false;
			current = s; s.time = 0; s.enabled = true;
			FireAt(0, 0, true);
			return true;
		}
		public void CrossFade(string name, float fade) => CrossFade(name, fade, PlayMode.StopSameLayer);
		/// <summary>
		/// The fade time and mode are ignored. Unity blends into the named state over fade seconds,
		/// but here it switches at once through Play, restarting from time 0 unless that state is
		/// already playing.
		/// </summary>
		public void CrossFade(string name, float fade, PlayMode mode)
		{
			if (IsPlaying(name)) { queued.Clear(); return; }
			Play(name);
		}
		public AnimationState CrossFadeQueued(string name, float fade) => CrossFadeQueued(name, fade, QueueMode.CompleteOthers);
		/// <summary>
		/// Fade and queue mode are ignored. The queued name starts with no blend when the current
		/// clip ends, where Unity cross-fades into it.
		/// </summary>
		public AnimationState CrossFadeQueued(string name, float fade, QueueMode mode)
		{
			AnimationState s = State(name);
			if (s == null) { Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!"); return null; }
			if (!isPlaying) Play(name); else queued.Enqueue(name);
			return s;
		}

		void FireAt(float from, float to, bool inclusive)
		{
			foreach (AnimationEvent e in current.clip.events.ToList())
				if ((inclusive ? e.time >= from : e.time > from) && e.time <= to)
					if (!Engine.Deliver(gameObject, e.functionName, e.parameter, e.parameter != null))
						Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver!");
		}
		internal override void Tick(float dt)
		{
			if (!enabled || current == null || !current.enabled) return;
			AnimationState s = current;
			float from = s.time;
			s.time += dt * s.speed;
			float len = Math.Max(s.clip.length, 1e-4f);
			if (s.time < len) { FireAt(from, s.time, false); return; }
			FireAt(from, len, false);
			if (current != s) return;
			if (s.wrapMode == WrapMode.Loop && queued.Count == 0) { s.time %= len; FireAt(0, s.time, true); return; }
			if (queued.Count > 0) { string next = queued.Dequeue(); var rest = queued.ToList(); Play(next); foreach (string r in rest) queued.Enqueue(r); return; }
			if (s.wrapMode == WrapMode.Loop) { s.time %= len; return; }
			s.enabled = false;
		}
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public void Play() { }
		public void PlayOneShot(AudioClip c) { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material() { }
		public Material(Material m) { name = m.name; foreach (var p in m.props) props[p.Key] = p.Value; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetFloat(string n, float v) => props[n] = v;
		public float GetFloat(string n) => props.TryGetValue(n, out object v) && v is float f ? f : 0;
		public void SetColor(string n, Color v) => props[n] = v;
		public Color GetColor(string n) => props.TryGetValue(n, out object v) && v is Color c ? c : Color.white;
		public void SetTexture(string n, Texture v) => props[n] = v;
		public Texture GetTexture(string n) => props.TryGetValue(n, out object v) ? v as Texture : null;
		public bool HasProperty(string n) => props.ContainsKey(n);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = { new Material() };
		bool own;
		/// <summary>The drawn box's size in the object's local space.</summary>
		public Vector3 size = Vector3.one;
		// Whether some enabled camera saw it in the last frame (a copy starts unseen).
		internal bool seen;
		internal override void Cloned() { own = false; seen = false; }
		public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { mats = new[] { value }; own = false; } }
		public Material material { get { Own(); return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; own = true; } }
		public Material[] materials { get { Own(); return mats; } set { mats = value; own = true; } }
		void Own() { if (own) return; own = true; mats = mats.Select(m => m == null ? null : new Material(m)).ToArray(); }
		public Bounds bounds
		{
			get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z))); }
		}
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time; }

	public struct Particle { public float size, energy; }
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 1, maxSize = 1, minEnergy = 1, maxEnergy = 1;
		public Particle[] particles = new Particle[0];
		public int particleCount => particles.Length;
		static readonly System.Random rng = new System.Random(0);
		static float Between(float a, float b) => a + (float)rng.NextDouble() * (b - a);
		// Each frame: particles lose the frame's energy and go when it is spent; while emit is on, one more is emitted.
		internal override void Tick(float dt)
		{
			var left = particles.Where(p => p.energy > dt).Select(p => new Particle { size = p.size, energy = p.energy - dt }).ToList();
			if (emit) left.Add(new Particle { size = Between(minSize, maxSize), energy = Between(minEnergy, maxEnergy) });
			particles = left.ToArray();
		}
	}
	public class ParticleRenderer : Renderer { }

	public class Texture : Object { public int width = 1, height = 1; }
	public enum TextureFormat { RGB24 = 3 }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// The format and mipmap arguments are ignored, while Unity uses them to allocate the
		/// texture.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat f, bool mip) : this(width, height) { }
		/// <summary>
		/// This does nothing here and leaves no pixels. Unity copies the given screen rectangle
		/// into the texture.
		/// </summary>
		public void ReadPixels(Rect r, int x, int y) { }
		public void Apply() { }
		/// <summary>
		/// The result is the same one-pixel PNG whatever width, height or pixels the texture has.
		/// Unity encodes the texture's own pixels at its own size.
		/// </summary>
		public byte[] EncodeToPNG() => BlankPng();
		/// <summary>A blank placeholder PNG: one white pixel.</summary>
		public static byte[] BlankPng() => Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
		public TextAsset(byte[] data) { bytes = data; }
		public string text => System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5;
		public bool orthographic;
		public int cullingMask = ~0;
		public static Camera main => Engine.Components<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
		public float aspect => (float)Screen.width / Screen.height;
		// The camera-space point at viewport (vx, vy), depth z.
		Vector3 Local(float vx, float vy, float z)
		{
			float h = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3((vx * 2 - 1) * h * aspect, (vy * 2 - 1) * h, z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			float vx = p.x / Screen.width, vy = p.y / Screen.height;
			if (orthographic) return new Ray(transform.TransformPoint(Local(vx, vy, 0)), transform.forward);
			return new Ray(transform.position, transform.rotation * Local(vx, vy, 1));
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) => transform.position + transform.rotation * Local(v.x, v.y, v.z);
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 l = transform.rotation.Inverse() * (w - transform.position);
			float h = orthographic ? orthographicSize : l.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3((l.x / (h * aspect) + 1) / 2, (l.y / h + 1) / 2, l.z);
		}
		// True when some of the box is in view: its centre, widened by its half-size, within the view and in front.
		internal bool Sees(Renderer r)
		{
			Bounds b = r.bounds;
			Vector3 l = transform.rotation.Inverse() * (b.center - transform.position);
			float e = b.extents.magnitude, h = orthographic ? orthographicSize : Math.Max(l.z, 0) * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return (cullingMask & 1 << r.gameObject.layer) != 0 && l.z > -e && Math.Abs(l.y) < h + e && Math.Abs(l.x) < h * aspect + e;
		}
		public Vector3 WorldToScreenPoint(Vector3 w) { Vector3 v = WorldToViewportPoint(w); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
	}

	public static class GUI
	{
		public static bool enabled = true;
		static string click;
		/// <summary>Whether an OnGUI button took the host's click.</summary>
		public static bool Clicked { get; private set; }
		/// <summary>The host clicks the OnGUI button with this label (or whose rect holds the touch) in the next frame.</summary>
		public static void Click(string label) { click = label; Clicked = false; }
		internal static void Reset() { click = null; enabled = true; }
		internal static void EndFrame() => click = null;
		public static bool Button(Rect r, string label)
		{
			bool hit = enabled && ((click != null && click == label) || (Input.GetMouseButtonUp(0) && r.Contains(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y))));
			if (hit && click == label) Clicked = true;
			return hit;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawIcon(Vector3 p, string name) { }
		public static void DrawSphere(Vector3 p, float r) { }
	}

	public struct NetworkViewID { internal int id; public override string ToString() => "AllocatedID: " + id; }
	public class NetworkView : Behaviour
	{
		static int next;
		NetworkViewID vid = new NetworkViewID { id = ++next };
		internal override void Cloned() => vid = new NetworkViewID { id = ++next };
		public NetworkViewID viewID => vid;
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly System.Threading.Tasks.Task task;
		public string url, error, text = "";
		public byte[] bytes = new byte[0];
		public WWW(string url)
		{
			this.url = url;
			task = System.Threading.Tasks.Task.Run(async () =>
			{
				try
				{
					using HttpResponseMessage r = await client.GetAsync(url);
					bytes = await r.Content.ReadAsByteArrayAsync();
					text = System.Text.Encoding.UTF8.GetString(bytes);
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
			});
		}
		// Frames run faster than real time: a frame that asks waits for the answer (or the error), so a download
		// takes the same game time on any machine.
		public bool isDone { get { task.Wait(); return true; } }
		public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
		public void Dispose() { }
	}

	/// <summary>The device camera: its frames are the image file the host names (none: blank).</summary>
	public class WebCamTexture : Texture
	{
		public static string DeviceImage;
		string seen;
		Color32[] pixels = new Color32[1];
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		/// <summary>The camera's frame (the PNG or JPEG file it sees), bottom row first as Unity gives it.</summary>
		public Color32[] GetPixels32()
		{
			if (DeviceImage == seen) return pixels;
			seen = DeviceImage;
			width = height = 1; pixels = new Color32[1];
			if (seen == null || !System.IO.File.Exists(seen)) return pixels;
			var img = StbImageSharp.ImageResult.FromMemory(System.IO.File.ReadAllBytes(seen), StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			width = img.Width; height = img.Height; pixels = new Color32[width * height];
			for (int i = 0; i < pixels.Length; i++)
			{
				int j = ((height - 1 - i / width) * width + i % width) * 4;
				pixels[i] = new Color32(img.Data[j], img.Data[j + 1], img.Data[j + 2], img.Data[j + 3]);
			}
			return pixels;
		}
	}

	// No plug-in hands one out here (the OpenFeint stand-in's lists are null).
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>
		/// No Java method is called and the default of T comes back, so a reference type gives
		/// null. Unity calls the named Java method through JNI and returns its result.
		/// </summary>
		public T Call<T>(string method, params object[] args) => default;
		public T Get<T>(string field) => default;
		public void Dispose() { }
	}
}
