using System.Linq;
using UnityEngine;
using Xunit;

// The title played through the host's SplashScreen, TitleScreen and LoadingScreen.
public class TitleTests
{
	/// <summary>
	/// Runs each command through Host.Exec in order and fails on the first one that returns false,
	/// with that command as the failure message.
	/// </summary>
	internal static void Play(params string[] lines) { foreach (string l in lines) Assert.True(Host.Exec(l), l); }
	/// <summary>
	/// Falls back to Engine.FindAny when GameObject.Find returns null, so objects the plain lookup
	/// misses can still be checked.
	/// </summary>
	internal static GameObject Find(string name) => GameObject.Find(name) ?? Engine.FindAny(name);
	/// <summary>
	/// The name of the title panel manager's current panel, or null when it has no current panel.
	/// </summary>
	internal static string Panel() => Find("PanelManager_Title").GetComponent<UIPanelManager>().CurrentPanel?.name;
	static bool Enabled(string button) => Find(button).GetComponent<UIButton>().controlIsEnabled;

	[Fact]
	public void SplashFadesItsImageThenLoadsTheTitle()
	{
		// Waits add up: at 2.9 s the image is still opaque, at 3.1 s it is partly faded but the
		// splash is still loaded, and by 4.1 s the title has loaded.
		using (World.Play("SplashScreen", true))
		{
			Material image = GameObject.Find("Image1").renderer.material;
			Play("wait 2.9");
			Assert.Equal("SplashScreen", Application.loadedLevelName);
			Assert.Equal(1f, image.color.a);
			Play("wait 0.2");
			Assert.Equal("SplashScreen", Application.loadedLevelName);
			Assert.InRange(image.color.a, 0.5f, 0.99f);
			Play("wait 1");
			Assert.Equal("TitleScreen", Application.loadedLevelName);
		}
	}

	[Fact]
	public void FirstRunSeedsTheSaveOnceAndResetsTheTimeScale()
	{
		using (World.Play("TitleScreen", true))
		{
			// Zero is set before the first frames run, so the 1 read afterwards shows the title
			// restored it.
			Time.timeScale = 0;
			Play("wait 0.1");
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(4700, PlayerPrefs.GetInt("Level_1-1 Total"));
			Assert.Equal(0, PlayerPrefs.GetInt("ZiraColossus"));
			Assert.Equal(35, PlayerPrefs.GetInt("PlantHealth"));
			Assert.Equal(0, PlayerPrefs.GetInt("WorldArena"));
			// The reload must keep a value written after the first run, showing the seeding runs
			// only once.
			PlayerPrefs.SetInt("Coins", 75);
			Play("scene TitleScreen", "wait 0.1");
			Assert.Equal(75, PlayerPrefs.GetInt("Coins"));
		}
	}

	[Fact]
	public void TitleDownloadsTheGameData()
	{
		using (World.Play("TitleScreen"))
		{
			// A device set to a comma decimal separator reads the server's point decimals as sent.
			World.WithDecimalComma(() => Play("wait 1"));
			Assert.Equal(2.95f, PlayerPrefsX.GetFloatArray("SharaAttackRateX")[1]);
			Assert.Equal(0.001f, PlayerPrefsX.GetFloatArray("SharaColossusChargeX")[0]);
			Assert.Equal(2.9f, PlayerPrefsX.GetFloatArray("GoblinAttackRateX")[1]);
			// Every hero's level table must come back as exactly 1 through 20.
			foreach (string hero in new[] { "Shara", "Snubbs", "Stig", "Gongo", "Tiko", "Zira" })
				Assert.Equal(Enumerable.Range(1, 20), PlayerPrefsX.GetIntArray(hero + "LevelX"));
			Assert.Equal(115, PlayerPrefsX.GetIntArray("ZiraMaxHitPointsX")[1]);
			Assert.Equal(100f, PlayerPrefs.GetFloat("ZiraCurrentHitPoints"));
			foreach (string enemy in new[] { "Goblin", "Orc", "Faerie", "Plant" })
				Assert.Equal(1, PlayerPrefsX.GetIntArray(enemy + "LevelX")[0]);
			Assert.Equal(47, PlayerPrefsX.GetIntArray("PlantHealthX")[1]);
			Assert.Equal(16, PlayerPrefs.GetInt("Coins_MaxRandom"));
			Assert.Equal(8700, PlayerPrefs.GetInt("Level_2-10 Total"));
			Assert.Equal(new[] { 31, 32, 33, 34, 35 }, PlayerPrefsX.GetIntArray("PowerUpItemNumberX"));
			Assert.Equal(new[] { 11, 12, 13, 0, 0 }, PlayerPrefsX.GetIntArray("BrushItemNumberX"));
			Assert.Equal(new[] { 21, 22, 23, 0, 0 }, PlayerPrefsX.GetIntArray("FoodItemNumberX"));
			Assert.Equal("Ring Run", PlayerPrefsX.GetStringArray("TrainingItemNameX")[1]);
			Assert.Equal(new[] { 500, 1200, 50, 150, 0, 0 }, PlayerPrefsX.GetIntArray("BankAmountX"));
			Assert.Equal(1.99f, PlayerPrefsX.GetFloatArray("BankCostX")[1]);
			// A clean download logs none of the error lines the failed-download test counts.
			Assert.DoesNotContain(World.Log, l => l.Contains("There was an error"));
		}
	}

	[Fact]
	public void FailedDownloadLogsAndKeepsWhatWasSaved()
	{
		// Offline, so every download fails. The values saved first must survive the failures
		// untouched.
		using (World.Play("TitleScreen", true))
		{
			PlayerPrefs.SetInt("Level_1-1", 1);
			PlayerPrefsX.SetIntArray("SharaAttackX", new[] { 77 });
			PlayerPrefs.SetInt("SharaAttack", 77);
			PlayerPrefs.SetInt("Level_1-2 Total", 1234);
			PlayerPrefsX.SetIntArray("BankAmountX", new[] { 9 });
			Play("wait 1");
			// One error line for each of the 19 failed downloads.
			Assert.Equal(19, World.Log.Count(l => l.StartsWith("There was an error")));
			Assert.Equal(new[] { 77 }, PlayerPrefsX.GetIntArray("SharaAttackX"));
			Assert.Equal(77, PlayerPrefs.GetInt("SharaAttack"));
			Assert.Equal(1234, PlayerPrefs.GetInt("Level_1-2 Total"));
			Assert.Equal(new[] { 9 }, PlayerPrefsX.GetIntArray("BankAmountX"));
			// A table never saved stays absent and is not filled in with seed data.
			Assert.False(PlayerPrefs.HasKey("PowerUpItemNumberX"));
		}
	}

	[Fact]
	public void MenusExtrasAboutAndQuit()
	{
		using (World.Play("TitleScreen", true))
		{
			// The half-second wait lets the title come in before any button is clicked.
			Play("wait 0.5", "click Button_Extras");
			Assert.Equal("Panel_Extras", Panel());
			Play("click Button_Facebook", "click Button_About");
			// The Facebook button pays 20 Akodomite, and the check below shows it is hidden
			// afterwards.
			Assert.Equal(20, PlayerPrefs.GetInt("Akodomite"));
			Assert.Equal("Panel_About", Panel());
			Play("click Button_AboutBack");
			Assert.Equal("Panel_Extras", Panel());
			Assert.False(Find("Button_Facebook").active);
			Play("click Button_ExtrasBack", "click Button_Quit");
			Assert.Equal("Panel_Quit", Panel());
			Play("click Button_QuitNo");
			Assert.Equal("Panel_Main", Panel());
			// Backing out of the quit prompt replays the title's entrance animation.
			Assert.True(GameObject.Find("Title").animation.IsPlaying("TitleIn"));
			Play("click Button_Quit", "click Button_QuitYes");
			Assert.Contains("Application.Quit", World.Log);
		}
	}

	[Fact]
	public void TitleOpensWhereTheLevelLeftIt()
	{
		// GameGUI.SubMenu is static and outlives the host, so the finally clears it even when an
		// assertion fails.
		try
		{
			// Expected cases: with no sub-menu the title opens on Panel_Main; "Levels" opens the
			// saved world's level panel for world 2 but no panel for world 3; "Characters" opens
			// Panel_Character.
			foreach (var (menu, world, panel) in new[] { (null, 2, "Panel_Main"), ("Levels", 2, "Panel_Level2"), ("Levels", 3, null), ("Characters", 1, "Panel_Character") })
			{
				using (World.Play("TitleScreen", true))
				{
					GameGUI.SubMenu = menu;
					PlayerPrefs.SetInt("Level_1-1", 1);
					PlayerPrefs.SetInt("WorldSelected", world);
					Play("wait 0.1");
					Assert.Equal(panel, Panel());
					// The blurred background shows only when a sub-menu is being returned to.
					Assert.Equal(menu != null, Find("BlurryBG").active);
				}
			}
		}
		finally { GameGUI.SubMenu = null; }
	}

	[Fact]
	public void PlatformsDropTheirButtons()
	{
		// Default platform: no Game Center buttons, but a Quit button.
		using (World.Play("TitleScreen", true))
		{
			Play("wait 0.1");
			Assert.Null(Find("Button_Achievements"));
			Assert.Null(Find("Button_Leaderboards"));
			Assert.NotNull(Find("Button_Quit"));
			// After LandscapeRight, a turn to Portrait leaves the orientation at LandscapeRight.
			Play("turn LandscapeRight", "turn Portrait");
			Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
		}
		// The iPhone player drops Quit and shows the Game Center buttons instead.
		using (World.Play("TitleScreen", true, "--platform", "IPhonePlayer"))
		{
			Play("wait 0.1", "turn LandscapeRight");
			Assert.Null(Find("Button_Quit"));
			Assert.NotNull(Find("Button_Achievements"));
			Play("click Button_Achievements", "click Button_Leaderboards");
			// The clicks must reach a handler: a SendMessage with no receiver would log "has no
			// receiver!".
			Assert.DoesNotContain(World.Log, l => l.EndsWith("has no receiver!"));
			// After a LandscapeRight turn, the iPhone run reports LandscapeLeft.
			Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		}
	}

	[Fact]
	public void HeroChoiceSavesTheCharacterAndOpensTheWorlds()
	{
		using (World.Play("TitleScreen", true))
		{
			// Scrolling the character list to 0.9 selects character 5, and Select saves it at
			// once.
			Play("wait 0.1", "click Button_Play", "scroll Scroll_Characters 0.9", "click Button_Select");
			Assert.Equal(5, PlayerPrefs.GetInt("Character"));
			// The character panel stays up 0.9 s after selecting and gives way to the world panel
			// by 1.1 s.
			Play("wait 0.9");
			Assert.Equal("Panel_Character", Panel());
			Play("wait 0.2");
			Assert.Equal("Panel_World", Panel());
		}
	}

	[Fact]
	public void WorldAndLevelChoiceLoadsTheLevel()
	{
		using (World.Play("TitleScreen", true))
		{
			// Unlocks worlds 1 and 2 and levels 2-1 and 2-2, with only the second star earned on
			// 2-2.
			PlayerPrefs.SetInt("Level_1-1", 1);
			PlayerPrefs.SetInt("World1", 1);
			PlayerPrefs.SetInt("World2", 1);
			PlayerPrefs.SetInt("Level_2-1", 1);
			PlayerPrefs.SetInt("Level_2-2", 1);
			PlayerPrefs.SetInt("Level_2-2 Star2", 1);
			Play("wait 0.1", "click Button_Play", "click Button_Select", "wait 1.1");
			Assert.False(Enabled("Button_WorldArena"));
			// Host.Exec is called directly because a click on a disabled button must return false
			// without failing Play.
			Assert.False(Host.Exec("click Button_WorldArena"));
			Assert.Equal("Panel_World", Panel());
			Play("click Button_World1");
			Assert.Equal("Panel_Level1", Panel());
			Assert.Equal(1, PlayerPrefs.GetInt("WorldSelected"));
			Play("click Button_LevelsBack1", "click Button_World2");
			Assert.Equal("Panel_Level2", Panel());
			Assert.Equal(2, PlayerPrefs.GetInt("WorldSelected"));
			Assert.True(Enabled("Button_Level2-2"));
			Assert.False(Enabled("Button_Level2-3"));
			// A locked level also hides its background.
			Assert.False(Find("Background2-3").active);
			Assert.Equal("10", Find("Text_Level2-10").GetComponent<SpriteText>().Text);
			// Only star 2 of level 2-2 is lit, matching the saved star.
			Assert.Equal(new[] { false, true, false }, new[] { 1, 2, 3 }.Select(k => Find("Star" + k + "_2-2").active));
			// The level goes through LoadingScreen: its slider is part-way at 0.25 s and the level
			// is loaded 0.5 s later.
			Play("click Button_Level2-2", "wait 0.25");
			Assert.Equal("LoadingScreen", Application.loadedLevelName);
			Assert.InRange(Find("Slider_Loading").GetComponent<UISlider>().Value, 0.2f, 0.8f);
			Play("wait 0.5");
			Assert.Equal("Level_2-2", Application.loadedLevelName);

			// A level list with three indicators: its end lights and selects the third.
			LevelsController three = World.Make<LevelsController>("Scroll_Levels3", l =>
			{
				l.LevelSlider = l.gameObject.AddComponent<UIScrollList>();
				l.Indicators = new[] { 0, 1, 2 }.Select(i => Scenes.Shape("Indicator" + i, l.gameObject, Vector3.zero, Vector3.one).renderer).ToArray();
				l.IndicatorImage = Scenes.Texs(2);
			});
			// Scrolling to 0.9 of a three-indicator list selects index 2 and gives that indicator
			// IndicatorImage[1].
			Play("scroll Scroll_Levels3 0.9", "wait 0.1");
			Assert.Equal(2, LevelsController.selection);
			Assert.Same(three.IndicatorImage[1], three.Indicators[2].material.mainTexture);
		}
	}

	[Fact]
	public void ArenaOpensOnceSavedOpen()
	{
		using (World.Play("TitleScreen", true))
		{
			// WorldArena saved as 1 enables the arena button that the previous test found
			// disabled.
			PlayerPrefs.SetInt("Level_1-1", 1);
			PlayerPrefs.SetInt("WorldArena", 1);
			Play("wait 0.1", "click Button_Play", "click Button_Select", "wait 1.1", "click Button_WorldArena");
			Assert.Equal("Panel_Arena", Panel());
		}
	}

	[Fact]
	public void ColossusUnlocksForAkodomiteElseSaysNotEnough()
	{
		using (World.Play("TitleScreen", true))
		{
			Play("wait 0.1");
			// 999 Akodomite is too few to unlock a Colossus, and 1000 is enough.
			PlayerPrefs.SetInt("Akodomite", 999);
			// Scrolling to 0.4 selects Stig, whose name the Colossus prompt shows.
			Play("click Button_Play", "scroll Scroll_Characters 0.4", "click Button_UseAKMT");
			Assert.Equal("STIG", Find("Text_Colossus").GetComponent<SpriteText>().Text);
			Play("click Button_ColossusYes");
			Assert.Equal("Panel_ColossusNotEnough", Panel());
			Assert.Equal(0, PlayerPrefs.GetInt("StigColossus"));
			Play("click Button_ColossusNotEnoughBack");
			PlayerPrefs.SetInt("Akodomite", 1000);
			Play("click Button_UseAKMT", "click Button_ColossusNo");
			Assert.Equal("Panel_Character", Panel());
			Play("click Button_UseAKMT", "click Button_ColossusYes");
			Assert.Equal("Panel_ColossusUnlocked", Panel());
			Assert.Equal("STIG", Find("Text_ColossusUnlocked").GetComponent<SpriteText>().Text);
			Assert.Equal(1, PlayerPrefs.GetInt("StigColossus"));
			// The unlock is saved only for the chosen hero.
			Assert.Equal(0, PlayerPrefs.GetInt("SharaColossus"));
			Play("click Button_ColossusBack");
			Assert.Equal("Panel_Character", Panel());
		}
	}
}
