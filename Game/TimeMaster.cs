using UnityEngine;
using System;

/// <summary>
/// Keeps the time the game was last left, so that difference tells how long the player was away.
/// </summary>
[Serializable]
public class TimeMaster : MonoBehaviour {

	// The time since the game was last left; zero the first time.
	public static TimeSpan difference
	{
		get
		{
			if (!PlayerPrefs.HasKey("TimeLeft")) return TimeSpan.Zero;
			return DateTime.UtcNow - new DateTime(long.Parse(PlayerPrefs.GetString("TimeLeft")), DateTimeKind.Utc);
		}
	}

	public virtual void OnApplicationPause(bool pause)
	{
		if (pause) SaveTime();
	}

	public virtual void OnApplicationQuit()
	{
		SaveTime();
	}

	public virtual void SaveTime()
	{
		PlayerPrefs.SetString("TimeLeft", DateTime.UtcNow.Ticks.ToString());
	}
}
