/*
 * Runs the pet room scene through the host and checks its HUD, toy panels, pause handling and the
 * epic pet's movement. Room starts a fresh scene, writes energy, extra ints, cleanliness and a
 * departure time into PlayerPrefs, resets the static gameplay modes, then runs half a second so
 * the room reads those values. The tests then press debug keys, click buttons or set PetTarget and
 * EpicController statics directly, advancing time with Host.Run. State is read through
 * Engine.FindAny, which also returns inactive objects.
 */
using System;
using UnityEngine;
using Xunit;

public class PetRoomTests
{
	// The pet room from the host, offline, with saved values set before its scripts start.
	static void Room(int energy, TimeSpan away, params (string key, int value)[] more)
	{
		World.Play("PetRoom", true);
		PlayerPrefs.SetInt("PetEnergy", energy);
		foreach (var (key, value) in more) PlayerPrefs.SetInt(key, value);
		PlayerPrefs.SetFloat("Cleanliness", 0.6f);
		// The departure time is stored as UTC ticks from `away` before now, so the room sees that
		// much time as having passed.
		PlayerPrefs.SetString("TimeLeft", (DateTime.UtcNow - away).Ticks.ToString());
		// Static modes keep their values between tests, so each room is made to start in Normal.
		PetController.Mode = EpicController.Mode = GameplayMode.Normal;
		EpicController.HitObject = false;
		Host.Run(0.5f);
	}
	static T Get<T>(string name) where T : Component => Engine.FindAny(name).GetComponent<T>();
	static string Text(string name) => Get<SpriteText>(name).Text;
	static float Bar(string name) => Get<UISlider>(name).Value;
	/// <summary>
	/// Gives the name of the panel the UIPanelManager is currently showing.
	/// </summary>
	static string Shown() => Get<UIPanelManager>("PanelManager_PetRoom").CurrentPanel.name;
	static void Play(params string[] lines) { foreach (string l in lines) Assert.True(Host.Exec(l), l); }

	[Fact]
	public void PetRoomHudToysPanelsAndPetsFromTheSave()
	{
		Room(10, TimeSpan.FromMinutes(7.1), ("PetLevel", 2), ("Coins", 50));
		// 10 saved energy becomes 21 after 7.1 minutes away; the bar shows energy out of 100, so
		// it reads 0.21.
		Assert.Equal(21, PlayerPrefs.GetInt("PetEnergy"));
		Assert.Equal(0.21f, Bar("Slider_Energy"), 3);
		Assert.Equal("1", Text("Text_Level"));
		Assert.Equal("Panel_Action", Shown());
		// FindAny returns this object even though it is inactive.
		Assert.False(Engine.FindAny("ActivityPanel").active);
		Assert.Equal(0.6f, Get<Renderer>("PetCleaning_Model").sharedMaterial.GetFloat("_CleanAmount"));

		// After these keys the coins read 100 instead of 50, the crystals read 10 and health reads
		// 0.05.
		Play("key C", "key V", "key H");
		Assert.Equal("100", Text("Text_Coins"));
		Assert.Equal("10", Text("Text_Crystals"));
		Assert.Equal(0.05f, Bar("Slider_Health"), 3);
		// The shifted keys empty the coins and health.
		Play("key LeftShift+C", "key LeftShift+H");
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(0f, Bar("Slider_Health"));

		Play("click Button_ToyOn");
		// At 21 energy the Ball click is refused and the panel stays the same, while Laser opens;
		// a later test shows Ball enabled at 40.
		Assert.False(Host.Exec("click Button_Ball"));
		Assert.Equal("Panel_Action", Shown());
		Play("click Button_Laser");
		Assert.Equal("Panel_Toy_Laser", Shown());
		Assert.Equal("50", Text("Label_LaserCoinReward"));
		Assert.Equal("-10", Text("Label_LaserEnergyReward"));
		Play("click Button_PauseLaser");
		// Pausing the laser stops time, and QuitYes restores it and returns to the action panel.
		Assert.Equal(0, Time.timeScale);
		Play("click Button_QuitYes");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Panel_Action", Shown());

		// The log is cleared so that it must then hold exactly the two AR lines.
		World.Log.Clear();
		Play("click Button_ActivateCamera", "click Button_Light", "click Button_Focus");
		Assert.Equal(8f, GameObject.Find("HUD").transform.localPosition.y, 3);
		Assert.Equal(new[] { "AR LightOn", "AR FocusOn" }, World.Log);
		Play("click Button_HUDIn", "wait 60");
		Assert.Equal(3f, GameObject.Find("HUD").transform.localPosition.y, 3);
		// Energy climbs from 21 to 24 over the minute and more that has passed.
		Assert.Equal(24, PlayerPrefs.GetInt("PetEnergy"));
	}

	[Fact]
	public void BarsClampAndTimeAwayCountsEveryMinute()
	{
		// Over two hours away is far more than 98 needs, so energy stops at 100.
		Room(98, new TimeSpan(2, 5, 0) + TimeSpan.FromSeconds(5), ("Crystals", 9995), ("Coins", 1234), ("PetXP", 97));
		Assert.Equal(100, PlayerPrefs.GetInt("PetEnergy"));
		// Coins are formatted with a thousands comma.
		Assert.Equal("1,234", Text("Text_Coins"));
		Play("key V", "key X", "key LeftShift+E");
		// V at 9995 must stop at 9999, X fills experience to 1 from 97, and Shift+E empties
		// energy.
		Assert.Equal(9999, PlayerPrefs.GetInt("Crystals"));
		Assert.Equal(1f, Bar("Slider_Experience"));
		Assert.Equal(0f, Bar("Slider_Energy"));

		// A second room in the same test, starting from 0 energy with the same time away, still
		// ends at 100.
		Room(0, new TimeSpan(2, 5, 0) + TimeSpan.FromSeconds(5));
		Assert.Equal(100, PlayerPrefs.GetInt("PetEnergy"));
		Assert.Equal("00", Text("Text_Coins"));
	}

	[Fact]
	public void ToysNeedTheirEnergyAndCancelReturnsToThePlayedToy()
	{
		Room(40, TimeSpan.Zero, ("PetXP", 0));
		Play("click Button_ToyOn");
		Assert.True(Get<UIButton>("Button_Ball").controlIsEnabled);
		// Shift+E drops energy to 0, which disables Laser.
		Play("key LeftShift+E", "click Button_ToyOn");
		Assert.False(Get<UIButton>("Button_Laser").controlIsEnabled);

		// Each case pairs a mode with the panel that QuitNo must return to: the toy's own panel,
		// or Panel_Quit in Normal mode.
		foreach (var (mode, panel) in new[] { (GameplayMode.Laser, "Panel_Toy_Laser"), (GameplayMode.Ball, "Panel_Toy_Ball"), (GameplayMode.Normal, "Panel_Quit") })
		{
			Get<UIPanelManager>("PanelManager_PetRoom").BringIn("Panel_Quit");
			PetController.Mode = mode;
			// Time is stopped here so the check can confirm that QuitNo resumes it.
			Time.timeScale = 0;
			Play("click Button_QuitNo");
			Assert.Equal(1, Time.timeScale);
			Assert.Equal(panel, Shown());
		}
		// Restores the static mode so later tests start clean.
		PetController.Mode = GameplayMode.Normal;
	}

	[Fact]
	public void EpicPetWalksSmashesReturnsAndHopsToARaisedTarget()
	{
		Room(0, TimeSpan.Zero);
		Transform pet = GameObject.Find("Pet").transform;
		GameObject crate = GameObject.Find("Crate");
		PetTarget.TargetObject = crate;
		PetTarget.MoveToTargetPosition = crate.transform.position;
		// 2.5 s must bring the pet within 1 unit of the crate.
		Host.Run(2.5f);
		Assert.True(Vector3.Distance(pet.position, crate.transform.position) < 1, pet.position.ToString());
		Host.Run(1);
		// One more second smashes the crate: it is destroyed, a MagicEffect spawns and the target
		// point resets to zero.
		Assert.False(crate);
		Assert.NotNull(GameObject.Find("MagicEffect(Clone)"));
		Assert.Equal(Vector3.zero, PetTarget.MoveToTargetPosition);
		Host.Run(3);
		// The pet then walks back to near the origin.
		Assert.True(pet.position.magnitude < 1, pet.position.ToString());

		EpicController.Mode = GameplayMode.Feed;
		PetTarget.MoveToTargetPosition = new Vector3(pet.position.x, 2, pet.position.z);
		float top = 0;
		// Samples the height every 1/60 s frame for two seconds and keeps the peak.
		for (int i = 0; i < 120; i++) { Host.Run(1f / 60); top = Math.Max(top, pet.position.y); }
		EpicController.Mode = GameplayMode.Normal;
		Assert.True(top > 0.5f, "top " + top);
		Host.Run(2);
		// The pet must be back at 0, to one decimal place, once the mode ends.
		Assert.Equal(0f, pet.position.y, 1);

		// Standing on a raised spot right under the target, it hops again.
		GameObject step = new GameObject("Step");
		step.AddComponent<BoxCollider>();
		step.tag = "Ground";
		// A unit box centred at 0.5 has its top at 1, where the pet is placed.
		step.transform.position = new Vector3(pet.position.x, 0.5f, pet.position.z);
		pet.position = new Vector3(pet.position.x, 1, pet.position.z);
		pet.rotation = Quaternion.identity; // the walk toward the point above tilted it
		PetTarget.MoveToTargetPosition = pet.position + Vector3.up * 1.5f;
		EpicController.Mode = GameplayMode.Feed;
		top = 0;
		for (int i = 0; i < 120; i++) { Host.Run(1f / 60); top = Math.Max(top, pet.position.y); }
		EpicController.Mode = GameplayMode.Normal;
		// The peak must clear 1.5, which is above the top of the step.
		Assert.True(top > 1.5f, "top " + top);

		// Its hits go to the activity of its mode.
		HitTriggers feed = GameObject.Find("Feed").AddComponent<HitTriggers>(), petting = GameObject.Find("Petting").AddComponent<HitTriggers>();
		EpicController.Mode = GameplayMode.Petting;
		// In Petting mode, HitTrigger reaches only the petting activity.
		pet.SendMessage("HitTrigger");
		EpicController.Mode = GameplayMode.Normal;
		Assert.Equal((0, 1), (feed.Count, petting.Count));
	}
}
