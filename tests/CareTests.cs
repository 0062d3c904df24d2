/*
 * Plays the AR gate and the cleaning, feeding and training games from Level_1-1, reading results
 * through panels, sliders, texts and the pet's saved stats. Level reaches the level from the title
 * with 100 coins saved and clicks the gate; Buy then opens a game's store from the AR panel and
 * buys its item. Several tests end the using block first and assert afterwards, reading the
 * objects and controller statics left behind when the server was disposed.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The AR gate and the care games, played in a level from the title's download.
public class CareTests
{
	static IDisposable Level()
	{
		IDisposable server = World.Play("TitleScreen");
		Host.Run(3);
		// The 100 coins let Buy pay. The brushing test later sees 90 left, so the brush costs 10.
		PlayerPrefs.SetInt("Coins", 100);
		Host.Exec("scene Level_1-1");
		Host.Run(3);
		Host.Exec("click Button_GateIn");
		return server;
	}

	// Opens the store from the AR panel and buys the first item of the kind.
	static void Buy(string type, string start)
	{
		// Replaces On with Store to find the store button: CleanOn becomes Button_CleanStore and
		// TrainOn becomes Button_TrainStore.
		Host.Exec("click Button_" + start.Replace("On", "Store"));
		Assert.True(Host.Exec("click Button_Buy" + type));
		// The tenth of a second lets the bought game start before the caller checks it.
		Host.Run(0.1f);
	}

	static string Panel(string manager) => Engine.FindAny(manager).GetComponent<UIPanelManager>().CurrentPanel?.name;
	static string Text(string name) => Engine.FindAny(name).GetComponent<SpriteText>().Text;
	static float Bar(string name) => Engine.FindAny(name).GetComponent<UISlider>().Value;
	static float Pref(string stat) => PlayerPrefs.GetFloat("Shara" + stat);
	/// <summary>
	/// The point where the gate places the pet. Balls and return positions are measured from it.
	/// </summary>
	static readonly Vector3 Target = new Vector3(100, 0, 0);

	static void AssertAward(string text, string stat)
	{
		Assert.Equal("Panel_Award", Panel("PanelManager_Game"));
		Assert.Equal(text, Text("Text_AwardText"));
		Assert.Equal(stat, Text("Text_AwardStat"));
		// Besides the award texts, player control must be back once a game ends.
		Assert.True(GameController.PlayerActive);
	}

	[Fact]
	public void GateTakesThePetToTheImageTargetAndBack()
	{
		Transform pet = null, cam = null;
		Vector3 start = default, camStart = default;
		// Pet and camera transforms are captured inside the run so they can still be read after it
		// is disposed.
		using (World.Play("TitleScreen"))
		{
			Host.Run(3);
			Host.Exec("scene Level_1-1");
			Host.Run(3);
			pet = GameObject.Find("Player").transform; start = pet.position;
			cam = GameObject.Find("Main Camera").transform; camStart = cam.position;
			Host.Exec("click Button_GateIn");
			Host.Run(6);
		}
		Assert.Equal(Target, pet.position);
		Assert.Equal("Panel_AR", Panel("PanelManager_Game"));
		Assert.True(GameGUI.ARMode && GameController.ARMode);
		Assert.Same(Engine.FindAny("AR_Cam").GetComponent<Camera>(), Camera.main);
		Assert.False(GameObject.Find("GamePlayCamera").GetComponent<Camera>().enabled);
		foreach (string m in new[] { "StartQCAR", "ARModeOn", "FlashPref" }) Assert.Contains("AR " + m, World.Log);
		// Focus at the gate, then on the timer every 2.5 s.
		Assert.Equal(4, World.Log.Count(l => l == "AR TriggerAutoFocus"));

		// The camera is moved off its spot so that leaving the gate must restore camStart, not
		// keep an offset.
		cam.position += new Vector3(3, 1, 0);
		Host.Exec("click Button_GateOut");
		Host.Run(1);
		Assert.Equal(start, pet.position);
		Assert.Equal(camStart, cam.position);
		Assert.Equal("Panel_Adventure", Panel("PanelManager_Game"));
		Assert.Same(GameObject.Find("Main Camera").GetComponent<Camera>(), Camera.main);
		Assert.False(GameGUI.ARMode || GameController.ARMode);
		Assert.True(GameController.PlayerActive && GameGUI.UpdateSlidersOn);
	}

	[Fact]
	public void BrushingWithAHeldTouchCleansThePetToTheAward()
	{
		using (Level())
		{
			Buy("Brush", "CleanOn");
			Assert.Equal(0.5f, Pref("Cleanliness"));
			Assert.Equal(0.5f, Bar("Slider_CleanInfo"));
			Assert.Equal("Cleaning_HUD", Panel("PanelManager_Activity"));
			Assert.Equal("SCRUFFY", Text("Text_CleanInfo"));
			Host.Exec("tap 60 384 1"); // the screen's edge does not brush
			Assert.Equal(0.5f, Pref("Cleanliness"));
			Assert.Equal("SCRUFFY", Text("Text_CleanInfo"));
			Host.Exec("tap Player 2"); // 0.1 a second
			// From 0.5, two seconds at 0.1 a second give 0.7, hence the 0.69–0.71 range.
			Assert.InRange(Bar("Slider_CleanInfo"), 0.69f, 0.71f);
			Assert.Equal("CLEAN", Text("Text_CleanInfo"));
			Assert.InRange(Pref("Cleanliness"), 0.6f, 0.62f); // the pet hears each band it reaches
			Assert.Null(GameObject.Find("SoftBrush(Clone)"));
			// Four more seconds push cleanliness past 1. It stops at 1, which ends the game with
			// the award.
			Host.Exec("tap Player 4");
		}
		AssertAward("AWESOME!", "+1 Dodge");
		Assert.Equal("YOU EARNED\n100 Points!", Text("Text_AwardCurrency"));
		Assert.Equal(1f, Pref("Cleanliness"));
		Assert.Equal(1, PetController.DodgeMod);
		Assert.Equal("+1", Text("Text_DodgeMod"));
		// 100 coins less the brush's 10.
		Assert.Equal(90, PlayerPrefs.GetInt("Coins"));
		Assert.False(CleaningController.GameOn);
		Host.Exec("click Button_AwardResume");
		Assert.Equal("Panel_AR", Panel("PanelManager_Game"));
	}

	[Fact]
	public void DroppedFoodIsEatenUntilThePetIsFull()
	{
		using (Level())
		{
			Buy("Food", "FeedOn");
			Assert.Equal(0.5f, Pref("Hunger"));
			Assert.Equal(0.5f, Bar("Slider_FeedInfo"));
			// A touch held off the ground drops no food; released over the ground it sends the pet nowhere.
			Input.mousePosition = new Vector3(512, 760, 0);
			Input.Set(KeyCode.Mouse0, true);
			Host.Run(0.2f);
			Input.mousePosition = new Vector3(512, 150, 0);
			Input.Set(KeyCode.Mouse0, false);
			Host.Run(0.2f);
			Assert.Null(GameObject.Find("Berries(Clone)"));
			// The released touch must log no exception and leave the player in control.
			Assert.DoesNotContain(World.Log, l => l.Contains("Exception"));
			Assert.True(GameController.PlayerActive);
			// A 0.3 s ground tap drops berries. The pet eats them within 3 s, raising hunger from
			// 0.5 to 0.75.
			Host.Exec("tap 512 150 0.3");
			Assert.NotNull(GameObject.Find("Berries(Clone)"));
			Host.Run(3);
			Assert.Null(GameObject.Find("Berries(Clone)"));
			Assert.Equal(0.75f, Pref("Hunger"));
			Assert.Equal("FED", Text("Text_FeedInfo"));
			// A second drop brings hunger to full, which ends the game with the Attack award.
			Host.Exec("tap 700 600 0.3");
			Host.Run(4);
		}
		AssertAward("AWESOME!", "+1 Attack");
		Assert.InRange(Pref("Hunger"), 0.99f, 1f); // walking on after the last bite
		Assert.Equal(1, PetController.AttackMod);
		Assert.False(FeedingController.GameOn);
	}

	/// <summary>
	/// For each of n targets, the current ball must lie within 15 units of Target. A tap sends the
	/// pet, and up to 40 steps of 0.25 s (10 s) wait for the ball to be destroyed.
	/// </summary>
	static void ReachTargets(int n)
	{
		for (int i = 0; i < n; i++)
		{
			GameObject t = GameObject.Find("Ball(Clone)");
			Assert.InRange(Vector3.Distance(t.transform.position, Target), 0, 15);
			Host.Exec("tap Ball(Clone)");
			for (int s = 0; s < 40 && t; s++) Host.Run(0.25f);
			Assert.False(t);
		}
	}

	[Fact]
	public void TrainingCountsReachedTargetsAgainstTheTimer()
	{
		using (Level())
		{
			Buy("Training", "TrainOn");
			Assert.True(TrainingController.GameOn);
			Host.Run(1);
			Assert.InRange(int.Parse(Text("Text_TrainInfo")), 28, 29); // counting down from 30
			ReachTargets(2);
			// Two reached targets put the training bar at 0.6; the third ends the game with the
			// Damage award.
			Assert.Equal(0.6f, Bar("Slider_TrainInfo"), 3);
			ReachTargets(1);
			AssertAward("AWESOME!", "+1 Damage");
			Assert.Equal(1, PetController.DamageMod);
			Assert.False(TrainingController.GameOn);

			Host.Exec("click Button_AwardResume");
			Buy("Training", "TrainOn");
			// Left alone, the second round runs 31 s, past its 30 s timer, and is lost with an
			// empty stat text.
			Host.Run(31);
		}
		AssertAward("YOU LOSE!", "");
		Assert.False(TrainingController.GameOn);
		Host.Exec("click Button_AwardResume");
		ReachTargets(1); // the leftover target goes and counts for nothing
		Assert.Equal("Panel_AR", Panel("PanelManager_Game"));
		Assert.Equal(1, PetController.DamageMod);
		Assert.Null(GameObject.Find("Ball(Clone)"));

		// A timer left for its game to start shows its starting value from the start.
		TextTimer timer = World.Make<TextTimer>("Text_Timer", t => { t.TextDisplay = t.gameObject.AddComponent<SpriteText>(); t.TimerLengthInSeconds = 30; });
		Host.Run(1);
		Assert.Equal("30", timer.TextDisplay.Text);
	}

	[Fact]
	public void LeavingACareGameStopsItAndSendsThePetBack()
	{
		using (Level())
		{
			Buy("Training", "TrainOn");
			Host.Exec("tap 512 150");
			Host.Run(2);
			// A ground tap during training takes the pet more than 2 units from Target. Leaving
			// the game brings it back within 1 unit.
			Assert.True(Vector3.Distance(GameObject.Find("Player").transform.position, Target) > 2);
			Host.Exec("click Button_TrainExit");
			Host.Run(3);
			Assert.False(TrainingController.GameOn);
			Assert.Equal("Panel_AR", Panel("PanelManager_Game"));
			Assert.InRange(Vector3.Distance(GameObject.Find("Player").transform.position, Target), 0, 1);

			Buy("Brush", "CleanOn");
			// The cleaning game takes control from the player, and Button_CleanExit gives it back.
			Assert.False(GameController.PlayerActive);
			Host.Exec("click Button_CleanExit");
		}
		Assert.False(CleaningController.GameOn);
		Assert.True(GameController.PlayerActive);
		Assert.Equal("Panel_AR", Panel("PanelManager_Game"));
	}
}
