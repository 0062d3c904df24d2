// Stand-in for the EZ GUI kit's classes the game names: panel managers, buttons, sprite texts, sliders, scroll lists,
// text fields and the tweens (AnimateScale, AnimatePosition, FadeMaterial, FadeText) the frame loop runs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPanel : MonoBehaviour { }

public class UIPanelManager : MonoBehaviour
{
	/// <summary>The child panel shown when the scene starts (none: all hidden).</summary>
	public string initialPanel;
	GameObject current;
	public GameObject CurrentPanel => current;

	IEnumerable<GameObject> Panels() => transform.Cast<Transform>().Where(t => t.GetComponent<UIPanel>()).Select(t => t.gameObject);
	// Panels other than the initial one start hidden, as a scene saves them: their scripts wake when brought in.
	void Awake()
	{
		foreach (GameObject p in Panels()) if (p != current) p.SetActiveRecursively(false);
		if (!string.IsNullOrEmpty(initialPanel) && current == null) BringIn(initialPanel);
	}
	public void BringIn(string panel)
	{
		GameObject next = Panels().FirstOrDefault(p => p.name == panel);
		if (next == null) { Debug.LogError("UIPanelManager " + name + ": no panel " + panel); return; }
		// Panels switch at once by deactivating and activating objects, with no transition played,
		// unlike EZ GUI, whose panels run their bring-in and dismiss transitions.
		if (current && current != next) current.SetActiveRecursively(false);
		current = next;
		next.SetActiveRecursively(true);
	}
	public void Dismiss()
	{
		if (current) current.SetActiveRecursively(false);
		current = null;
	}
}

public class UIButton : MonoBehaviour
{
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	/// <summary>A touch on the control: an enabled control sends its method to its script's object.</summary>
	public virtual bool Click()
	{
		if (!controlIsEnabled || !gameObject.active) return false;
		if (scriptWithMethodToInvoke && !string.IsNullOrEmpty(methodToInvoke)) scriptWithMethodToInvoke.gameObject.SendMessage(methodToInvoke);
		return true;
	}
}

public class UIBtnChangePanel : UIButton
{
	public UIPanelManager panelManager;
	public string panel;
	public override bool Click()
	{
		if (!base.Click()) return false;
		if (panelManager && !string.IsNullOrEmpty(panel)) panelManager.BringIn(panel);
		return true;
	}
}

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos { }
	public string Text = "";
	public Color color = Color.white;
	public float characterSize = 1, characterSpacing = 1;
	public Anchor_Pos Anchor;
}

public class UISlider : MonoBehaviour
{
	float value;
	public float Value { get => value; set => this.value = Mathf.Clamp01(value); }
}

public class UIScrollList : MonoBehaviour
{
	float position;
	public float ScrollPosition { get => position; set => position = Mathf.Clamp01(value); }
}

public class UITextField : MonoBehaviour
{
	/// <summary>The sprite text that shows what was typed.</summary>
	public SpriteText spriteText;
	string text = "";
	public string Text { get => text; set { text = value ?? ""; if (spriteText) spriteText.Text = text; } }
}

public class EZAnimation
{
	public enum ANIM_MODE { To, From, FromTo, By, PingPong }
	public enum EASING_TYPE { Linear, Elastic, ElasticOut, SineInOut, SinusoidalOut, SquareEaseOut }
	public delegate float Interpolator(float time, float start, float delta, float duration);
	public delegate void CompletionDelegate(EZAnimation anim);

	public static Interpolator GetInterpolator(EASING_TYPE type)
	{
		switch (type)
		{
			case EASING_TYPE.Elastic:
			case EASING_TYPE.ElasticOut:
				return (t, b, c, d) =>
				{
					if (t <= 0) return b;
					if ((t /= d) >= 1) return b + c;
					float p = d * 0.3f, s = p / 4;
					return c * Mathf.Pow(2, -10 * t) * Mathf.Sin((t * d - s) * (2 * Mathf.PI) / p) + c + b;
				};
			case EASING_TYPE.SineInOut: return (t, b, c, d) => -c / 2 * (Mathf.Cos(Mathf.PI * Mathf.Clamp01(t / d)) - 1) + b;
			case EASING_TYPE.SinusoidalOut: return (t, b, c, d) => c * Mathf.Sin(Mathf.Clamp01(t / d) * (Mathf.PI / 2)) + b;
			case EASING_TYPE.SquareEaseOut: { return (t, b, c, d) => { float x = Mathf.Clamp01(t / d); return -c * x * (x - 2) + b; }; }
			default: return (t, b, c, d) => c * Mathf.Clamp01(t / d) + b;
		}
	}

	static readonly List<EZAnimation> running = new List<EZAnimation>();
	internal object target;
	internal Func<bool> alive;
	internal float[] from, to;
	internal Action<float[]> apply;
	internal Interpolator interp;
	internal float duration, delay, time;
	internal bool pingPong;
	internal CompletionDelegate onStart, onEnd;
	bool started;

	internal static EZAnimation Run(object target, Func<bool> alive, ANIM_MODE mode, float[] current, float[] start, float[] dest,
		Action<float[]> apply, Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		running.RemoveAll(a => a.target == target && a.apply.Method == apply.Method);
		var a = new EZAnimation { target = target, alive = alive, apply = apply, interp = interp ?? GetInterpolator(EASING_TYPE.Linear), duration = duration, delay = delay, onStart = startDel, onEnd = endDel, pingPong = mode == ANIM_MODE.PingPong };
		switch (mode)
		{
			case ANIM_MODE.To: a.from = current; a.to = dest; break;
			case ANIM_MODE.From: a.from = start; a.to = current; apply(start); break;
			case ANIM_MODE.By: a.from = current; a.to = current.Zip(dest, (x, y) => x + y).ToArray(); break;
			default: a.from = start; a.to = dest; break;
		}
		running.Add(a);
		return a;
	}
	internal static void TickAll(float dt)
	{
		foreach (EZAnimation a in running.ToList())
		{
			if (!a.alive()) { running.Remove(a); continue; }
			a.time += dt;
			float t = a.time - a.delay;
			if (t < 0) continue;
			if (!a.started) { a.started = true; a.onStart?.Invoke(a); }
			float d = Math.Max(a.duration, 1e-4f);
			bool back = false;
			if (a.pingPong) { float cycle = t % (2 * d); back = cycle > d; t = back ? cycle - d : cycle; }
			else if (t >= d) t = d;
			float[] f = back ? a.to : a.from, e = back ? a.from : a.to;
			a.apply(f.Select((x, i) => a.interp(t, x, e[i] - x, d)).ToArray());
			if (!a.pingPong && a.time - a.delay >= d) { running.Remove(a); a.onEnd?.Invoke(a); }
		}
	}
	internal static void Clear() => running.Clear();
	static float[] V(Vector3 v) => new[] { v.x, v.y, v.z };
	internal static Vector3 V(float[] f) => new Vector3(f[0], f[1], f[2]);
	internal static float[] C(Color c) => new[] { c.r, c.g, c.b, c.a };
	internal static Color C(float[] f) => new Color(f[0], f[1], f[2], f[3]);
	internal static float[] Of(Vector3 v) => V(v);
}

public class AnimateScale : EZAnimation
{
	public static EZAnimation Do(GameObject g, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float duration, float delay) =>
		Do(g, mode, start, dest, interp, duration, delay, null, null);
	public static EZAnimation Do(GameObject g, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate endDel) =>
		Run(g.transform, () => g, mode, Of(g.transform.localScale), Of(start), Of(dest), f => g.transform.localScale = V(f), interp, duration, delay, startDel, endDel);
}

public class AnimatePosition : EZAnimation
{
	public static EZAnimation Do(GameObject g, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate endDel) =>
		Run(g.transform, () => g, mode, Of(g.transform.localPosition), Of(start), Of(dest), f => g.transform.localPosition = V(f), interp, duration, delay, startDel, endDel);
}

public class FadeMaterial : EZAnimation
{
	public static EZAnimation Do(Material m, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float duration, float delay) =>
		Do(m, mode, start, dest, interp, duration, delay, null, null);
	public static EZAnimation Do(Material m, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate endDel) =>
		Run(m, () => m, mode, C(m.color), C(start), C(dest), f => m.color = C(f), interp, duration, delay, startDel, endDel);
}

public class FadeText : EZAnimation
{
	public static EZAnimation Do(SpriteText s, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate endDel) =>
		Run(s, () => s, mode, C(s.color), C(start), C(dest), f => s.color = C(f), interp, duration, delay, startDel, endDel);
}
