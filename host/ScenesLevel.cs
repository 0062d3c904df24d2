// The adventure scene: one layout serves every Level_<w>-<n>.
using UnityEngine;

public static partial class Scenes
{
	static void Level(string name)
	{
		Cam("Main Camera", null, new Vector3(0, 10, -10), Vector3.zero, "MainCamera");
	}
}
