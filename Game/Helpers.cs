using UnityEngine;

public static class Helpers
{
	/// <summary>
	/// Minutes and whole seconds, e.g. 65.3 gives "1:05".
	/// </summary>
	public static string FormatTime(float seconds)
	{
		int minutes = Mathf.FloorToInt(seconds / 60);
		return minutes + ":" + Mathf.FloorToInt(seconds - minutes * 60).ToString("00");
	}
}
