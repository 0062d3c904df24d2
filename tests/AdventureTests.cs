/*
 * Drives Level_1-1 through the host's command lines and checks scene objects, saved preferences
 * and the game's statics after each step. Every test enters through Level, which starts a server
 * on the title, lets a test edit the save before the level loads, and returns a Run whose disposal
 * stops the server and resets the statics. Do fails on the first command the host rejects. Find,
 * Text, Panel, Pet and Int read state back by object name or preference key. Waits are given in
 * seconds inside the commands, so each assertion depends on the level's own timings having run
 * their course.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The adventure level played from the host by input lines: start, moving, breaking, pickups, key and door, interactive
// and trigger objects, teleport, finish, pause and leaving, debug keys.
public class AdventureTests
{
	// The game's statics outlive a run: where the title opens and the pet's mode go back to a fresh start's.
	sealed class Run : System.IDisposable
	{
		/// <summary>
		/// The server started by World.Play; disposing it ends the run before the statics are
		/// reset.
		/// </summary>
		public System.IDisposable Server;
		/// <summary>
		/// GameGUI.SubMenu and PetController.Mode are statics. Without this reset, a test that left
		/// the title in a submenu or the pet dead would change where the next test's title opens
		/// and how its pet starts.
		/// </summary>
		public void Dispose() { Server?.Dispose(); GameGUI.SubMenu = null; PetController.Mode = GameplayMode.Normal; }
	}
	/// <summary>
	/// beforeLoad runs after the title has had 3 seconds and before the level scene loads, so
	/// preferences it sets are the ones the level reads at start. wait lets a test look earlier, as
	/// the start-panel test does with 1 second.
	/// </summary>
	static Run Level(System.Action beforeLoad = null, string wait = "wait 3")
	{
		var run = new Run { Server = World.Play("TitleScreen") };
		Do("wait 3");
		beforeLoad?.Invoke();
		Do("scene Level_1-1", wait);
		return run;
	}
	/// <summary>
	/// Passing the line as the assertion message makes a failing command name itself, and the test
	/// stops there.
	/// </summary>
	static void Do(params string[] lines) { foreach (string l in lines) Assert.True(Host.Exec(l), l); }
	static GameObject Find(string n) => GameObject.Find(n);
	static string Text(string n) => Find(n).GetComponent<SpriteText>().Text;
	/// <summary>
	/// The null-conditional gives null for a manager with no current panel instead of throwing.
	/// </summary>
	static string Panel(string n) => Find(n).GetComponent<UIPanelManager>().CurrentPanel?.name;
	/// <summary>
	/// Read afresh on each use, so two reads bracket a movement.
	/// </summary>
	static Vector3 Pet => Find("Player").transform.position;
	static int Int(string k) => PlayerPrefs.GetInt(k);

	[Fact]
	public void LevelStartsWithTheStartPanelThenTheHudFromTheSave()
	{
		using (Level(() => { PlayerPrefs.SetInt("Coins", 33); PlayerPrefs.SetInt("Akodomite", 7); PlayerPrefs.SetInt("Points", 420); }, "wait 1"))
		{
			// One second after loading, the start panel still shows and the player is inactive.
			// After 1.1 seconds more, the adventure panel and HUD have taken over.
			Assert.Equal("Panel_Start", Panel("PanelManager_Game"));
			Assert.Equal("Level 1-1", Text("Text_StartLevelName"));
			Assert.False(GameController.PlayerActive);
			Do("wait 1.1");
			Assert.Equal("Panel_Adventure", Panel("PanelManager_Game"));
			Assert.Equal("Player_HUD", Panel("PanelManager_HUD"));
			// The four HUD texts must match the 33, 7 and 420 saved in beforeLoad, with the level
			// text showing 1.
			Assert.Equal(new[] { "33", "7", "420", "1" }, new[] { "Text_Coins", "Text_Akodomite", "Text_Points", "Text_Level" }.Select(Text));
			Assert.True(GameController.PlayerActive);
		}
	}

	[Fact]
	public void GroundTapMovesThePetGuiTapDoesNot()
	{
		using (Level())
		{
			Vector3 start = Pet;
			Do("tap 90 691", "wait 1"); // Button_Pause on the GUI layer
			// A tap on the pause button must neither move the pet nor spawn a target indicator.
			Assert.Equal(start, Pet);
			Assert.Null(Find("TargetIndicator(Clone)"));
			Object.Instantiate(Find("Crate").GetComponent<DestructableObject>().PickUp[0], new Vector3(4.2f, 0.3f, -3.6f), Quaternion.identity); // 0.5 beside the path: gone round
			// A 0.2 s tap on the ground places the target indicator, whose position becomes the
			// goal the pet walks to.
			Do("tap 900 300 0.2");
			Vector3 pointer = Find("TargetIndicator(Clone)").transform.position;
			Do("wait 3");
			// The indicator's x and z are compared at ground height 0. The 1.01 bound lets the pet
			// stop within about a unit of the point.
			Assert.True(Vector3.Distance(Pet, new Vector3(pointer.x, 0, pointer.z)) <= 1.01f);
			// The walk leaves cleanliness and hunger below 1.
			Assert.True(PlayerPrefs.GetFloat("SharaCleanliness") < 1 && PlayerPrefs.GetFloat("SharaHunger") < 1);
		}
	}

	[Fact]
	public void TappedCrateIsAttackedUntilItBreaksAndDrops()
	{
		using (Level())
		{
			GameObject crate = Find("Crate");
			var sel = crate.GetComponent<SelectionUtilities>();
			Do("tap Crate");
			// Selecting the crate swaps its material for the first selection material and makes it
			// PetTarget.TargetObject.
			Assert.Same(sel.SelectionMaterial[0], crate.renderer.sharedMaterial);
			Assert.Same(crate, PetTarget.TargetObject);
			Do("wait 8");
			Assert.Null(Find("Crate"));
			Assert.Contains("HIT", World.Log);
			// GameObject's implicit bool turns Find into a predicate, so exactly one of the three
			// drop kinds must exist, whichever was chosen.
			Assert.Single(new[] { "Coin(Clone)", "Akodomite(Clone)", "HealOrb(Clone)" }, n => Find(n));
			// Breaking the crate from an empty save gives 150 points, and the HUD shows the same
			// figure.
			Assert.Equal(150, Int("Points"));
			Assert.Equal("150", Text("Text_Points"));
		}
	}

	[Fact]
	public void KeyFromTheChestOpensTheDoorThatStoppedThePet()
	{
		using (Level())
		{
			GameObject door = Find("Door");
			// The closed door stops the pet on its way to the teleporter: it ends below z 5 and
			// within 4 units of the door.
			Do("tap Teleporter", "wait 4");
			Assert.True(Pet.z < 5 && Vector3.Distance(Pet, door.transform.position) < 4);
			Assert.True(door.collider.enabled);
			// Opening the chest spawns Key(Clone). Tapping the key gives the pet HasKey and shows
			// KeyObject.
			Do("tap KeyChest", "wait 2", "tap Key(Clone)", "wait 0.5");
			Assert.True(PetController.HasKey);
			Assert.True(Find("KeyObject").active);
			// With the key, the next approach disables the door's collider and plays DoorOpen. The
			// key is used up, so HasKey turns false and KeyObject is destroyed.
			Do("tap Teleporter", "wait 0.5");
			Assert.False(door.collider.enabled);
			Assert.True(door.animation.IsPlaying("DoorOpen"));
			Assert.False(PetController.HasKey);
			Assert.Null(Find("KeyObject"));
			Do("tap Teleporter", "wait 4");
			// With the door open, the pet reaches the teleporter and lands at (4, 0, 9), the spot
			// the teleporter test also expects.
			Assert.Equal(new Vector3(4, 0, 9), Pet);
		}
	}

	[Fact]
	public void EachPickupGivesItsRewardOrFadesAway()
	{
		using (Level())
		{
			// Hit points start at 50 so the heal orb's gain shows; after the tap they must lie
			// between 60 and 74.
			PlayerPrefs.SetFloat("SharaCurrentHitPoints", 50);
			Transform[] kinds = Find("Crate").GetComponent<DestructableObject>().PickUp;
			// The first three PickUp kinds are spawned 1 unit up at x of -2, -4 and -6, and get
			// 1.5 s to settle before they are tapped.
			for (int i = 0; i < 3; i++) Object.Instantiate(kinds[i], new Vector3(-2 - 2 * i, 1, -6), Quaternion.identity);
			Do("wait 1.5", "tap Coin(Clone)", "tap Akodomite(Clone)", "tap HealOrb(Clone)");
			int coins = Int("Coins");
			// The coin amount varies, so it is bounded to 4–15. The same number must then appear
			// on the HUD and as "+N" in the floating text.
			Assert.InRange(coins, 4, 15);
			Assert.Equal("" + coins, Text("Text_Coins"));
			Assert.Equal("+" + coins, Text("TextCoin(Clone)"));
			Assert.Equal(1, Int("Akodomite"));
			Assert.Equal("+1", Text("TextAkodomite(Clone)"));
			Assert.InRange(PlayerPrefs.GetFloat("SharaCurrentHitPoints"), 60, 74);
			Assert.Equal(new Vector3(0, 0, -4), Pet);
			// Untouched, a coin blinks out after its life time.
			Object.Instantiate(kinds[0], new Vector3(-2, 1, -6), Quaternion.identity);
			Do("wait 10.5");
			// At 10.5 s the coin's renderer is off as it blinks. By 12 s the coin is destroyed.
			Assert.False(Find("Coin(Clone)").renderer.enabled);
			Do("wait 1.5");
			Assert.Null(Find("Coin(Clone)"));
		}
	}

	[Fact]
	public void InteractiveAndTriggerObjectsPlayAwardAndReload()
	{
		// A sound volume of 0.5 is saved before load; the final assertion reads it back from
		// IndicatorSound.
		using (Level(() => PlayerPrefs.SetFloat("SoundVolume", 0.5f)))
		{
			Do("tap Statue", "wait 0.5");
			Assert.True(Find("Statue").animation.IsPlaying("StatueTouch"));
			Assert.Equal(100, Int("Points"));
			Assert.NotNull(Find("Explosion(Clone)"));
			// Single requires exactly one drop kind to be present, which the GameObject's implicit
			// bool decides.
			GameObject drop = new[] { "Coin(Clone)", "Akodomite(Clone)", "HealOrb(Clone)" }.Select(Find).Single(g => g);
			// It lands on screen, where a tap takes it.
			Do("wait 1.5");
			// The drop's screen y must fall within 0 and Screen.height, or the following tap could
			// not reach it.
			Assert.InRange(Camera.main.WorldToScreenPoint(drop.transform.position).y, 0, Screen.height);
			Do("tap " + drop.name);
			Assert.Equal(1, Int("Akodomite"));
			// Touched again within 100 s: it plays, but gives nothing.
			Do("tap 520 300", "wait 1", "tap Statue", "wait 0.5");
			Assert.True(Find("Statue").animation.IsPlaying("StatueTouch"));
			Assert.Equal(100, Int("Points"));
			// Waiting 101 s passes the 100 s hold-off, so the third touch adds another 100 points:
			// 100 + 100 = 200.
			Do("wait 101", "tap 520 300", "wait 1", "tap Statue", "wait 0.5");
			Assert.Equal(200, Int("Points"));
			// The bush plays when the pet walks through it.
			Do("tap Bush");
			// Polls in 0.1 s steps for at most 5 s, stopping once the bush's 50 points bring the
			// total to 250.
			for (int i = 0; i < 50 && Int("Points") < 250; i++) Do("wait 0.1");
			Assert.True(Find("Bush").animation.IsPlaying("BushShake"));
			Assert.Equal(250, Int("Points"));
			// Each touch's sound plays at the sound setting.
			Assert.Equal(0.5f, Find("IndicatorSound").audio.volume);
		}
	}

	[Fact]
	public void TeleporterMovesThePetHidesTheEnemiesAndFlashes()
	{
		using (Level())
		{
			// The Spawn message makes a goblin appear without the spawn trigger.
			Find("SpawnPoint_Goblin").SendMessage("Spawn");
			Do("tap TeleportTarget", "wait 4");
			Assert.NotNull(Find("Goblin(Clone)"));
			Do("tap Teleporter", "wait 3");
			// The goblin, present after the first walk, is gone once the teleporter is used.
			Assert.Null(Find("Goblin(Clone)"));
			Assert.Equal(new Vector3(4, 0, 9), Pet);
			// The move target equals the pet's new position and no target object is left, so
			// nothing sends the pet back.
			Assert.Equal(Pet, PetTarget.MoveToTargetPosition);
			Assert.Null(PetTarget.TargetObject);
			Assert.Contains("---Controller Teleport---", World.Log);
			// The white-out effect is looked for as a child of GUICamera's transform.
			Assert.NotNull(Find("GUICamera").transform.Find("ScreenWhiteOutFX(Clone)"));
		}
	}

	[Fact]
	public void ExitFinishesTheLevelWithTimeScoreAndStars()
	{
		using (Level())
		{
			Do("key P", "key P", "tap Exit", "wait 6");
			Assert.False(Find("Player"));
			Assert.False(GameController.PlayerActive);
			Assert.Equal("Panel_Finish", Panel("PanelManager_Game"));
			// The best time depends on the walk to the exit, so a 4–7 s range is accepted rather
			// than a fixed value.
			Assert.InRange(PlayerPrefs.GetFloat("Level_1-1 BestTime"), 4, 7);
			Assert.Equal(2000, Int("Level_1-1 BestScore"));
			Do("wait 6");
			// After another 6 s the stars are saved: the first star for 2000 points, with no
			// second star.
			Assert.Equal(1, Int("Level_1-1 Star1"));
			Assert.Equal(0, Int("Level_1-1 Star2"));
			Assert.Equal("WAY TO GO!", Text("Text_FinishFeedback"));
			Assert.Equal("2000", Text("Text_Score"));
			Assert.True(Find("Button_FinishPlay") && Find("Button_FinishStore"));
			// Button_NextLevel leads back to the title's Levels submenu with Level 1-2's button
			// enabled.
			Do("click Button_NextLevel", "wait 3");
			Assert.Equal("TitleScreen", Application.loadedLevelName);
			Assert.Equal("Levels", GameGUI.SubMenu);
			Assert.True(Find("Button_Level1-2").GetComponent<UIButton>().controlIsEnabled);
			// Finishing Level_1-10 saves Level_2-1 as 1.
			Do("scene Level_1-10", "wait 3", "tap Exit", "wait 6");
			Assert.Equal(1, Int("Level_2-1"));
		}
	}

	[Fact]
	public void BetterRecordsAreKept()
	{
		// Saved records of 1.5 s and 5000 points are better than anything this immediate exit can
		// reach.
		using (Level(() => { PlayerPrefs.SetFloat("Level_1-1 BestTime", 1.5f); PlayerPrefs.SetInt("Level_1-1 BestScore", 5000); }))
		{
			Do("tap Exit", "wait 12");
			Assert.Equal(1.5f, PlayerPrefs.GetFloat("Level_1-1 BestTime"));
			// The kept 1.5 s is shown as 0:01, with the fraction dropped.
			Assert.Equal("0:01", Text("Text_TimeBest"));
			Assert.Equal("5000", Text("Text_ScoreBest"));
			Assert.Equal("0", Text("Text_Score"));
			Assert.Equal("ALRIGHT!", Text("Text_FinishFeedback"));
			// This run's score is 0, so no first star is saved and the feedback is ALRIGHT!.
			Assert.Equal(0, Int("Level_1-1 Star1"));
		}
	}

	[Fact]
	public void PauseLoadOutAndLeaving()
	{
		using (Level())
		{
			Do("click Button_Pause");
			// Pausing sets timeScale to 0 and takes control from the player until Resume sets it
			// back to 1.
			Assert.Equal(0, Time.timeScale);
			Assert.Equal("Panel_Pause", Panel("PanelManager_Game"));
			Assert.False(GameController.PlayerActive);
			Do("click Button_Facebook", "click Button_Resume", "click Button_Pause"); // liked once: the next pause hides it
			Assert.Null(Find("Button_Facebook"));
			// Liking once gives akodomite, which totals 20 from a fresh save.
			Assert.Equal(20, Int("Akodomite"));
			// The pause panel's SetUpButtons message must find a receiver.
			Assert.DoesNotContain("SendMessage SetUpButtons has no receiver!", World.Log);
			Do("click Button_Resume");
			Assert.Equal(1, Time.timeScale);
			Assert.Equal("Panel_Adventure", Panel("PanelManager_Game"));
			Assert.True(GameController.PlayerActive);
			Do("click Button_LoadOut");
			Assert.Equal("Panel_LoadOut", Panel("PanelManager_Game"));
			// The load-out shows exactly one character model under CharacterPosLoadOut.
			Assert.Equal(1, Find("CharacterPosLoadOut").transform.childCount);
			Do("click Button_LoadOutResume");
			Assert.Equal("Panel_Adventure", Panel("PanelManager_Game"));
			Do("click Button_ARInfo");
			Assert.Equal("Panel_ARInfo", Panel("PanelManager_Game"));
			Assert.False(GameController.PlayerActive);
			Do("click Button_ARInfoResume");
			Assert.Equal("Panel_Adventure", Panel("PanelManager_Game"));
			Assert.True(GameController.PlayerActive);
			// Each button on the pause panel returns to the title. SubMenu is cleared first, so
			// the assertion shows the submenu each button chose, null for the plain menu. The
			// level is reloaded before the next button.
			foreach (var (button, scene, sub) in new[] { ("Button_CharacterSelect", "TitleScreen", "Characters"), ("Button_Menu", "TitleScreen", null), ("Button_LevelSelect", "TitleScreen", "Levels") })
			{
				GameGUI.SubMenu = null;
				Do("click Button_Pause", "click " + button, "wait 3");
				Assert.Equal(scene, Application.loadedLevelName);
				Assert.Equal(sub, GameGUI.SubMenu);
				Do("scene Level_1-1", "wait 3");
			}
			// K kills the pet. Five seconds later Button_DiedPlay goes through LoadingScreen and
			// reloads Level_1-1.
			Do("key K", "wait 5", "click Button_DiedPlay", "wait 0.1");
			Assert.Equal("LoadingScreen", Application.loadedLevelName);
			Do("wait 3");
			Assert.Equal("Level_1-1", Application.loadedLevelName);
			Do("tap 600 200", "key K", "wait 5", "click Button_DiedLevelSelect", "wait 3");
			Assert.Equal("TitleScreen", Application.loadedLevelName);
		}
	}

	[Fact]
	public void DebugKeysDoWhatTheySay()
	{
		using (Level())
		{
			Do("key D");
			// D lowers cleanliness to 0.8, then C restores it to 1 and H lowers hunger to 0.6. The
			// three-digit precision absorbs float error.
			Assert.Equal(0.8f, PlayerPrefs.GetFloat("SharaCleanliness"), 3);
			Do("key C", "key H");
			Assert.Equal(1, PlayerPrefs.GetFloat("SharaCleanliness"));
			Assert.Equal(0.6f, PlayerPrefs.GetFloat("SharaHunger"), 3);
			// Together, F, T, N, P and S restore hunger, set akodomite and coins to 100 and points
			// to 1000, and bring up the Special button.
			Do("key F", "key T", "key N", "key P", "key S", "wait 0.1");
			Assert.Equal(1, PlayerPrefs.GetFloat("SharaHunger"));
			Assert.Equal(new[] { 100, 100, 1000 }, new[] { "Akodomite", "Coins", "Points" }.Select(Int));
			Assert.True(Find("Button_Special"));
			Do("key O", "wait 0.1");
			// O fills the colossus charge to 1, but the button stays hidden in this save.
			Assert.Equal(1, PetController.ColossusCharge);
			Assert.False(Find("Button_Colossus"));
			Do("key K", "wait 4.2");
			Assert.Equal("Panel_Died", Panel("PanelManager_Game"));
			float hp = PlayerPrefs.GetFloat("SharaCurrentHitPoints");
			// E sets hit points to 0 and shows a "+1" heal text.
			Do("key E");
			Assert.Equal(0, PlayerPrefs.GetFloat("SharaCurrentHitPoints"));
			Assert.Equal("+1", Text("TextHeal(Clone)"));
			// L raises SharaLevel to 2 and opens the load-out panel. X then deletes the SharaLevel
			// key.
			Do("key L");
			Assert.Equal(2, Int("SharaLevel"));
			Assert.Equal("Panel_LoadOut", Panel("PanelManager_Game"));
			Do("key X");
			Assert.False(PlayerPrefs.HasKey("SharaLevel"));
		}
	}
}
