// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and the script
// attributes. Unity 3 rules: each object has its own active flag; destroyed objects compare equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public readonly Type type; public RequireComponent(Type t) { type = t; } }

	public class Object
	{
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get => objectName; set => objectName = value; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			if (an || bn) return an == bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		internal Object ShallowCopy() => (Object)MemberwiseClone();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keep = true;
		}
		public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
		/// <summary>
		/// Only components on active objects are searched, so asking for GameObject or any other
		/// non-component type finds nothing. Unity's FindObjectsOfType also returns loaded objects
		/// such as GameObjects.
		/// </summary>
		public static Object[] FindObjectsOfType(Type t) =>
			Engine.Objects.Where(g => g.active).SelectMany(g => g.components).Where(c => t.IsInstanceOfType(c) && c).Cast<Object>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, keep, isPrefab;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.Register(this);
			foreach (Type t in types) AddComponent(t);
		}

		public bool active { get => activeSelf && !destroyed; set => SetActive(value); }
		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			if (value) Engine.Activated(this); else Engine.Deactivated(this);
		}
		public void SetActiveRecursively(bool value)
		{
			SetActive(value);
			foreach (Transform c in transform.Children()) c.gameObject.SetActiveRecursively(value);
		}
		public bool CompareTag(string t) => tag == t;

		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c) && c);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponentInChildren(Type t) => GetComponentsInChildren(t).FirstOrDefault();
		public Component[] GetComponentsInChildren(Type t) => GetComponentsInChildren(t, false);
		public Component[] GetComponentsInChildren(Type t, bool includeInactive)
		{
			var list = new List<Component>();
			if (includeInactive || active) list.AddRange(components.Where(c => t.IsInstanceOfType(c) && c));
			foreach (Transform ch in transform.Children()) list.AddRange(ch.gameObject.GetComponentsInChildren(t, includeInactive));
			return list.ToArray();
		}

		public void SendMessage(string method) => Engine.Send(this, method, null, false, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, object value) => Engine.Send(this, method, value, true, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, SendMessageOptions o) => Engine.Send(this, method, null, false, o);
		public void SendMessage(string method, object value, SendMessageOptions o) => Engine.Send(this, method, value, true, o);
		public void BroadcastMessage(string method) => Engine.Broadcast(this, method, null, false, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string method, object value) => Engine.Broadcast(this, method, value, true, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string method, object value, SendMessageOptions o) => Engine.Broadcast(this, method, value, true, o);
		public void SendMessageUpwards(string method) => Engine.Upwards(this, method, null, false, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string method, object value) => Engine.Upwards(this, method, value, true, SendMessageOptions.RequireReceiver);

		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject g in Engine.Objects)
			{
				if (!g.active || g.name != path[path.Length - 1]) continue;
				Transform t = g.transform;
				bool ok = true;
				for (int i = path.Length - 2; i >= 0 && ok; i--) { t = t.parent; ok = t != null && t.name == path[i]; }
				if (ok && (path.Length == 1 || name.StartsWith("/") == false || t.parent == null)) return g;
			}
			return null;
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Camera camera => GetComponent<Camera>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		// Unity 3's alias of the object's own active flag.
		public bool active { get => gameObject.active; set => gameObject.active = value; }
		public bool CompareTag(string t) => gameObject.tag == t;

		public Renderer renderer => gameObject.renderer;
		public Animation animation => gameObject.animation;
		public AudioSource audio => gameObject.audio;
		public Collider collider => gameObject.collider;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public ParticleEmitter particleEmitter => gameObject.particleEmitter;

		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponentInChildren(Type t) => gameObject.GetComponentInChildren(t);

		public void SendMessage(string m) => gameObject.SendMessage(m);
		public void SendMessage(string m, object v) => gameObject.SendMessage(m, v);
		public void BroadcastMessage(string m) => gameObject.BroadcastMessage(m);
		public void BroadcastMessage(string m, object v) => gameObject.BroadcastMessage(m, v);
		public void BroadcastMessage(string m, object v, SendMessageOptions o) => gameObject.BroadcastMessage(m, v, o);
		public void SendMessageUpwards(string m) => gameObject.SendMessageUpwards(m);
		public void SendMessageUpwards(string m, object v) => gameObject.SendMessageUpwards(m, v);

		// Engine components that need a step each frame (animations, tweens, moves) override this.
		internal virtual void Tick(float dt) { }
		// Called on a copy made by Instantiate, to copy what a shallow copy shares.
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && gameObject.active && mb.awoken) Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) => Debug.Log(message);
		public void Invoke(string method, float time) => Engine.AddTimer(this, method, time, -1);
		public void InvokeRepeating(string method, float time, float rate) => Engine.AddTimer(this, method, time, rate);
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 localPos, localScl = Vector3.one;
		Quaternion localRot = Quaternion.identity;
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		internal IEnumerable<Transform> Children() => children.Where(c => c).ToList();
		public IEnumerator GetEnumerator() => Children().GetEnumerator();
		public int childCount => Children().Count();

		public Transform parent
		{
			get => parentT;
			set
			{
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				position = p; rotation = r;
				Vector3 ps = value ? value.lossyScale : Vector3.one;
				localScl = new Vector3(s.x / Nz(ps.x), s.y / Nz(ps.y), s.z / Nz(ps.z));
			}
		}
		internal void SetParentLocal(Transform p) { parentT?.children.Remove(this); parentT = p; p?.children.Add(this); }
		static float Nz(float v) => v == 0 ? 1 : v;
		public Transform root => parentT ? parentT.root : this;

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value; }
		public Vector3 localScale { get => localScl; set => localScl = value; }
		public Vector3 lossyScale => parentT ? Vector3.Scale(parentT.lossyScale, localScl) : localScl;
		public Vector3 position
		{
			get => parentT ? parentT.TransformPoint(localPos) : localPos;
			set => localPos = parentT ? parentT.InverseTransformPoint(value) : value;
		}
		public Quaternion rotation
		{
			get => parentT ? parentT.rotation * localRot : localRot;
			set => localRot = parentT ? parentT.rotation.Inverse() * value : value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = rotation.Inverse() * (p - position), s = lossyScale;
			return new Vector3(v.x / Nz(s.x), v.y / Nz(s.y), v.z / Nz(s.z));
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public void Rotate(Vector3 euler) => localRot = localRot * Quaternion.Euler(euler);
		public void LookAt(Transform t) => LookAt(t.position);
		public void LookAt(Vector3 p) => LookAt(p, Vector3.up);
		/// <summary>
		/// When the target is at the transform's own position, the rotation is left as it was here.
		/// </summary>
		public void LookAt(Vector3 p, Vector3 up) { if (p != position) rotation = Quaternion.LookRotation(p - position, up); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.Children().FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public bool IsChildOf(Transform p) => this == p || (parentT && parentT.IsChildOf(p));
	}
}
