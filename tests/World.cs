using System.Collections.Generic;
using UnityEngine;

// Test helper: a fresh engine with prefs in memory, frames run at 60 a second, and the lines the game logs.
static class World
{
	public static readonly List<string> Log = new List<string>();
	static World() { Debug.Logged += Log.Add; }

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
