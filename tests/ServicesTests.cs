/*
 * Checks that the title screen starts each outside service exactly once and that each service's
 * calls appear in World.Log with the expected counts. One test opens the offer wall, pauses,
 * resumes and opens the dashboard, and expects the point requests to bring no Akodomite. The other
 * loads a level and comes back, and expects exactly one controller of each service.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	/// <summary>
	/// Counts log lines that equal the given line exactly, not lines that merely contain it.
	/// </summary>
	static int Count(string line) => World.Log.Count(l => l == line);
	static void Exec(params string[] lines) { foreach (string l in lines) Assert.True(Host.Exec(l), l); }

	[Fact]
	public void ServicesStartOfferWallAndPauseAskForPointsThatNeverCome()
	{
		using (World.Play("TitleScreen"))
		{
			Exec("wait 3");
			int akodomite = PlayerPrefs.GetInt("Akodomite");
			Exec("click Button_Extras", "click Button_TapJoy", "pause", "resume", "click Open OpenFeint Dashboard", "click IsAchievementUnlocked", "wait 2");
			Assert.Equal(1, Count("Tapjoy init"));
			Assert.Equal(1, Count("Flurry onStartSession"));
			Assert.Equal(1, Count("---- INIT OpenFeint ----"));
			Assert.Equal(1, Count("Tapjoy showOffers"));
			// Two point requests are expected, yet Akodomite stays unchanged because no points
			// arrive.
			Assert.Equal(2, Count("Tapjoy getTapPoints"));
			Assert.Contains("OpenFeint OpenDashboard", World.Log);
			Assert.Contains("OpenFeint notification Achievement 915212 unlocked False", World.Log);
			Assert.Equal(akodomite, PlayerPrefs.GetInt("Akodomite"));
			// Quitting must end the session exactly once.
			Host.Quit();
			Assert.Equal(1, Count("Flurry onEndSession"));
		}
	}

	[Fact]
	public void ServicesLiveOnceThroughSceneLoadsAndTheirCopiesNeverStart()
	{
		using (World.Play("TitleScreen"))
		{
			Exec("wait 3", "scene Level_1-1", "wait 3", "scene TitleScreen", "wait 3", "pause");
			foreach (System.Type t in new[] { typeof(TapJoyController), typeof(FlurryController), typeof(GameCenterController), typeof(OpenFeintController) })
				Assert.Single(Object.FindObjectsOfType(t));
			Assert.NotNull(GameObject.Find("TapJoy"));
			Assert.Equal(1, Count("Tapjoy init"));
			Assert.Equal(1, Count("Flurry onStartSession"));
			Assert.Equal(1, Count("---- INIT OpenFeint ----"));
			Assert.Equal(1, Count("Tapjoy getTapPoints"));
		}
	}
}
