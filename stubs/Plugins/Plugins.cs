// Stand-ins for the game's plug-ins: PlayerPrefsX (arrays kept in PlayerPrefs), Language (strings from the current
// language's file in the game's Resources), GameKit (the peer link: sends are printed, the host delivers the other
// device's messages), Flurry analytics, the Tapjoy offer wall (never credits points), OpenFeint (nobody is ever signed
// in) and the AR tracker's types and camera device (each AR call is logged).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	// Each array is kept as one string: items joined by the unit separator.
	const char Sep = '\u001f';
	static string[] Items(string key) { string s = PlayerPrefs.GetString(key, null); return string.IsNullOrEmpty(s) ? new string[0] : s.Split(Sep); }
	public static void SetStringArray(string key, string[] values) => PlayerPrefs.SetString(key, string.Join(Sep, values ?? new string[0]));
	public static string[] GetStringArray(string key) => Items(key);
	public static void SetIntArray(string key, int[] values) => SetStringArray(key, (values ?? new int[0]).Select(v => v.ToString(CultureInfo.InvariantCulture)).ToArray());
	public static int[] GetIntArray(string key) => Items(key).Select(s => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0).ToArray();
	public static void SetFloatArray(string key, float[] values) => SetStringArray(key, (values ?? new float[0]).Select(v => v.ToString("R", CultureInfo.InvariantCulture)).ToArray());
	public static float[] GetFloatArray(string key) => Items(key).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0).ToArray();
}

public enum LanguageCode { EN, RU }

public static class Language
{
	/// <summary>The saved choice of language, as a LanguageCode name.</summary>
	public const string PrefKey = "Language";
	static LanguageCode loadedFor = (LanguageCode)(-1);
	static Dictionary<string, string> strings = new Dictionary<string, string>();

	public static LanguageCode CurrentLanguage() =>
		Enum.TryParse(PlayerPrefs.GetString(PrefKey, "EN"), true, out LanguageCode c) ? c : LanguageCode.EN;

	// The file Resources/Languages/<code> holds lines KEY=text; "\n" in a text is a line break.
	public static string Get(string key)
	{
		LanguageCode code = CurrentLanguage();
		if (code != loadedFor)
		{
			loadedFor = code;
			var asset = (TextAsset)(Resources.Load("Languages/" + code) ?? Resources.Load("Languages/EN"));
			strings = asset == null ? new Dictionary<string, string>() : asset.text.Split('\n')
				.Select(l => l.TrimEnd('\r')).Where(l => l.Contains('=') && !l.StartsWith("#"))
				.GroupBy(l => l.Substring(0, l.IndexOf('='))).ToDictionary(g => g.Key, g => g.First().Substring(g.Key.Length + 1).Replace("\\n", "\n"));
		}
		return strings.TryGetValue(key, out string s) ? s : key;
	}
}

public static class GameKitBinding
{
	public static void sendData(string objectName, string method, string param, bool reliable) =>
		Debug.Log("GameKit send " + objectName + " " + method + " " + param);
	/// <summary>A message from the other device, delivered as GameKit does.</summary>
	public static void Receive(string objectName, string method, string param)
	{
		GameObject g = GameObject.Find(objectName);
		if (g) g.SendMessage(method, param);
		else Debug.Log("GameKit: no object " + objectName);
	}
}

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey) => Debug.Log("Flurry onStartSession");
	public static void onEndSession() => Debug.Log("Flurry onEndSession");
}

public static class TapjoyAndroid
{
	public static void init(string appId, string secret, bool debug) => Debug.Log("Tapjoy init");
	public static void useScreenDensity(bool use) => Debug.Log("Tapjoy useScreenDensity " + use);
	public static void setVideoCacheCount(int n) => Debug.Log("Tapjoy setVideoCacheCount " + n);
	public static void showOffers() => Debug.Log("Tapjoy showOffers");
	// The offer wall stand-in never credits points: nothing is ever sent back as EarnedTapPoints.
	public static void getTapPoints() => Debug.Log("Tapjoy getTapPoints");
	public static void awardTapPoints(int amount) => Debug.Log("Tapjoy awardTapPoints " + amount);
	public static void spendTapPoints(int amount) => Debug.Log("Tapjoy spendTapPoints " + amount);
}

public class OpenFeintFacade
{
	bool initialized;
	public void Init(string appName, string key, string secret, string id, int flags) { initialized = true; Debug.Log("OpenFeint Init"); }
	public bool isUserLoggedIn() => false;
	public bool isInitialized() => initialized;
	public void OpenDashboard() => Debug.Log("OpenFeint OpenDashboard");
	public void InGameNotification(string text, string icon) => Debug.Log("OpenFeint notification " + text);
	public void LaunchDashboardWithLeaderboardID(string id) => Debug.Log("OpenFeint leaderboard " + id);
	public void LaunchLeaderboards() => Debug.Log("OpenFeint LaunchLeaderboards");
	public void LaunchAchievements() => Debug.Log("OpenFeint LaunchAchievements");
	public void UnlockAchievement(long id) => Debug.Log("OpenFeint UnlockAchievement " + id + ": nobody signed in");
	public AndroidJavaObject GetHighScoresFromLeaderBoardId(string id) => null;
	public bool IsAchievementUnlocked(string id) => false;
	public AndroidJavaObject GetAchievements() => null;
	public void SubmitScore(string leaderboard, long score) => Debug.Log("OpenFeint SubmitScore " + score);
}

public class TrackableBehaviour : MonoBehaviour
{
	public enum Status { }
}

public class VirtualButtonBehaviour : MonoBehaviour { }

/// <summary>The AR camera device: takes each message the game sends it and logs it.</summary>
public class ARCameraDevice : MonoBehaviour
{
	void StartQCAR() => Debug.Log("AR StartQCAR");
	void ARModeOn() => Debug.Log("AR ARModeOn");
	void FlashPref() => Debug.Log("AR FlashPref");
	void ToggleFlash() => Debug.Log("AR ToggleFlash");
	void TriggerAutoFocus() => Debug.Log("AR TriggerAutoFocus");
	void LightOn() => Debug.Log("AR LightOn");
	void FocusOn() => Debug.Log("AR FocusOn");
}
