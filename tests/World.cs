using System.Collections.Generic;
using UnityEngine;

// Test helper: a fresh engine with prefs in memory, frames run at 60 a second, and the lines the game logs.
static class World
{
	public static readonly List<string> Log = new List<string>();
	// The run's files (each host's folder, camera images) go under one temp folder, removed when the run ends.
	public static readonly string Temp = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
	static World()
	{
		Debug.Logged += Log.Add;
		System.AppDomain.CurrentDomain.ProcessExit += delegate { if (System.IO.Directory.Exists(Temp)) System.IO.Directory.Delete(Temp, true); };
	}

	public static void Fresh()
	{
		Engine.Reset();
		Engine.SceneBuilder = null;
		PlayerPrefs.File = null;
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(7);
		Log.Clear();
	}

	public static void Run(float seconds)
	{
		for (int i = 0; i < Mathf.CeilToInt(seconds * 60); i++) Engine.Step(1f / 60);
	}

	/// <summary>Starts the host at a scene with fresh prefs; with a server stand-in on a free port unless offline.</summary>
	public static System.IDisposable Play(string scene, bool offline = false, params string[] more)
	{
		string dir = System.IO.Path.Combine(Temp, System.Guid.NewGuid().ToString("N"));
		string url = "http://127.0.0.1:" + GameServer.FreePort() + "/";
		System.IDisposable server = offline ? null : GameServer.Start(url);
		var args = new List<string> { "--folder", dir, "--scene", scene, "--store", url };
		args.AddRange(more);
		Log.Clear();
		Host.Start(args.ToArray());
		return server;
	}

	// Runs the steps on a device set to a decimal comma (German), then puts the culture back.
	public static void WithDecimalComma(System.Action steps)
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try { steps(); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	// Builds objects as a loaded scene would: Awake waits until the fields are set.
	public static T Make<T>(string name, System.Action<T> setup = null) where T : Component
	{
		Engine.BeginBuild();
		var c = new GameObject(name).AddComponent<T>();
		setup?.Invoke(c);
		Engine.EndBuild();
		return c;
	}
}

// Counts the HitTrigger messages it takes, for the pet's activity objects, which no class of the game takes them on.
class HitTriggers : MonoBehaviour
{
	public int Count;
	void HitTrigger() => Count++;
}
