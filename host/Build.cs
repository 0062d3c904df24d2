// The host's scene-building helpers: one for each repeated shape of object the scenes hold. Art is a blank
// placeholder: renderers draw nothing and textures are 1x1.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Builds the named scene; false when there is no such scene.</summary>
	public static bool Build(string level)
	{
		if (level.StartsWith("Level_")) { Level(level); return true; }
		switch (level)
		{
			case "SplashScreen": Splash(); return true;
			case "TitleScreen": Title(); return true;
			case "LoadingScreen": Loading(); return true;
			default:
				var extra = typeof(Scenes).GetMethod(level, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, Type.EmptyTypes);
				if (extra == null) return false;
				extra.Invoke(null, null);
				return true;
		}
	}

	public static GameObject Obj(string name, GameObject parent = null, Vector3 pos = default, params Type[] components)
	{
		var g = new GameObject(name, components);
		if (parent) g.transform.parent = parent.transform;
		g.transform.localPosition = pos;
		return g;
	}
	public static T Add<T>(GameObject g, Action<T> set = null) where T : Component
	{
		T c = g.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}
	// A visible thing: blank art in a box of the given size.
	public static GameObject Shape(string name, GameObject parent, Vector3 pos, Vector3 size, bool solid = false, string tag = null, int layer = 0)
	{
		GameObject g = Obj(name, parent, pos);
		g.AddComponent<MeshRenderer>().size = size;
		if (solid) g.AddComponent<BoxCollider>().size = size;
		if (tag != null) g.tag = tag;
		g.layer = layer;
		return g;
	}
	public static Texture2D Tex(string name = "blank") => new Texture2D(1, 1) { name = name };
	public static Texture2D[] Texs(int n) => Enumerable.Range(0, n).Select(i => Tex("blank" + i)).ToArray();

	public static UIPanelManager Panels(string name, GameObject parent, string initial, params string[] panels)
	{
		GameObject g = Obj(name, parent);
		var m = g.AddComponent<UIPanelManager>();
		m.initialPanel = initial;
		foreach (string p in panels) Obj(p, g, default, typeof(UIPanel));
		return m;
	}
	public static GameObject Panel(UIPanelManager m, string name) => m.transform.Find(name).gameObject;
	public static T Button<T>(string name, GameObject parent, MonoBehaviour script, string method) where T : UIButton
	{
		GameObject g = Obj(name, parent);
		g.AddComponent<MeshRenderer>();
		var b = g.AddComponent<T>();
		b.scriptWithMethodToInvoke = script;
		b.methodToInvoke = method;
		return b;
	}
	public static UIButton Button(string name, GameObject parent, MonoBehaviour script, string method) => Button<UIButton>(name, parent, script, method);
	public static SpriteText Text(string name, GameObject parent, string text = "")
	{
		var t = Obj(name, parent).AddComponent<SpriteText>();
		t.Text = text;
		return t;
	}
	public static UISlider Slider(string name, GameObject parent, float value = 0)
	{
		var s = Obj(name, parent).AddComponent<UISlider>();
		s.Value = value;
		return s;
	}
	public static AudioSource Sound(string name, GameObject parent) => Obj(name, parent).AddComponent<AudioSource>();

	public static AnimationClip Clip(string name, float length = 1, WrapMode wrap = WrapMode.Once, params AnimationEvent[] events)
	{
		var c = new AnimationClip(name, length, wrap);
		foreach (AnimationEvent e in events) c.AddEvent(e);
		return c;
	}
	public static Animation Anim(GameObject g, params AnimationClip[] clips)
	{
		var a = g.AddComponent<Animation>();
		a.clips = clips;
		a.clip = clips.FirstOrDefault();
		return a;
	}
	public static Camera Cam(string name, GameObject parent, Vector3 pos, Vector3 lookAt, string tag = "Untagged", bool orthographic = false)
	{
		GameObject g = Obj(name, parent, pos);
		g.tag = tag;
		g.transform.LookAt(lookAt);
		var c = g.AddComponent<Camera>();
		c.orthographic = orthographic;
		return c;
	}
	/// <summary>Takes a built object out of the scene as a prefab that the game instantiates.</summary>
	public static GameObject Prefab(GameObject g) => Engine.MakePrefab(g);
}
