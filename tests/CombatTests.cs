/*
 * Fights in Level_1-1: enemies from the spawn trigger or a spawn point's Spawn message, the pet's
 * damage and death, XP and level-ups, the Special and Colossus attacks, perks, a ranged hero, and
 * enemies holding off while other panels are open. Hit chances are checked by the exact figures
 * the game writes to World.Log. Until steps the host in 0.1 s slices, so tests wait on outcomes
 * rather than fixed times. Level zeroes the charge statics so each fight starts empty.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Combat played in Level_1-1 after the title's download, with the spawn trigger left of the start.
public class CombatTests
{
	static void Play(params string[] lines) { foreach (string l in lines) Assert.True(Host.Exec(l), l); }
	/// <summary>
	/// Falls back to Engine.FindAny when GameObject.Find returns null.
	/// </summary>
	static GameObject Find(string name) => GameObject.Find(name) ?? Engine.FindAny(name);
	static string Shown(string manager) => Find(manager).GetComponent<UIPanelManager>().CurrentPanel?.name;
	static float Slider(string name) => Find(name).GetComponent<UISlider>().Value;
	static string Text(string name) => Find(name).GetComponent<SpriteText>().Text;
	/// <summary>
	/// The null-conditional yields null when no clone of that type exists. This is how Until
	/// conditions detect an enemy's death.
	/// </summary>
	static EnemyController Enemy(string type) => GameObject.Find(type + "(Clone)")?.GetComponent<EnemyController>();
	static Vector3 Pet => GameObject.Find("Player").transform.position;
	static bool Until(Func<bool> done, float seconds)
	{
		// Runs at most seconds/0.1 steps; 15 s is 150 steps. done is checked once more afterwards,
		// so a condition that came true on the last step still passes.
		for (float t = 0; t < seconds && !done(); t += 0.1f) Host.Run(0.1f);
		return done();
	}

	// The level, reached from the title as a player does; the save may be changed before it loads. The charges are
	// the game's statics: empty, as when the game starts.
	static IDisposable Level(Action save = null)
	{
		IDisposable server = World.Play("TitleScreen");
		Play("wait 3");
		save?.Invoke();
		PetController.SpecialAttackCharge = PetController.ColossusCharge = 0;
		Play("scene Level_1-1", "wait 3");
		return server;
	}

	[Fact]
	public void SpawnedEnemiesChaseAttackAndDropTheirLootWhenBeaten()
	{
		using (Level())
		{
			Assert.Null(Enemy("Goblin"));
			Play("tap SpawnTrigger", "wait 1.5");
			EnemyController goblin = Enemy("Goblin"), faerie = Enemy("Faerie");
			// The spawned goblin is level 2 with 45 hit points and 61 attack, and carries the key.
			Assert.Equal((2, 45f, 61f, true), (goblin.EnemyLevel, goblin.HitPoints, goblin.AttackPercentage, goblin.HasKey));
			Assert.Equal((1, 35f, false), (faerie.EnemyLevel, faerie.HitPoints, faerie.HasKey));
			float far = Vector3.Distance(goblin.transform.position, Pet);
			Play("tap Goblin(Clone)");
			Assert.Equal("Enemy_HUD", Shown("PanelManager_Activity"));
			Assert.Equal(("Goblin", "Level 2", 1f), (Text("Text_EnemyName"), Text("Text_EnemyLevel"), Slider("Slider_EnemyHealth")));
			Play("wait 2");
			// Within 2 s the goblin has closed to between 1 unit and min(far - 1, 2.5) from the
			// pet.
			Assert.InRange(Vector3.Distance(goblin.transform.position, Pet), 1, Math.Min(far - 1, 2.5f));
			// A pickup taken in the fight, then the Goblin tapped again: the enemy stays on.
			UnityEngine.Object.Instantiate(Find("Crate").GetComponent<DestructableObject>().PickUp[0], Pet + new Vector3(1, 1, -2), Quaternion.identity);
			Play("wait 1.5", "tap Coin(Clone)", "tap Goblin(Clone)");
			Assert.True(GameController.EnemyOn);
			int points = PlayerPrefs.GetInt("Points");
			TrailRenderer trail = goblin.MeshObject.GetComponent<AnimationEvents>().TrailFX[0];
			bool shook = false, swept = false;
			// Each step samples the fight. Any camera node offset counts as a shake, and any trail
			// time above 0 as a weapon sweep. The wait ends when the goblin is destroyed, within
			// 30 s.
			Assert.True(Until(() => { shook |= GameObject.Find("CameraNode").transform.position != Vector3.zero; swept |= trail.time > 0; return !goblin; }, 30));
			Assert.True(shook && swept && GameObject.Find("HitFX(Clone)"));
			// Hit chance: attack less the pet's dodge 12 (Goblin 61, Faerie's projectile 60).
			Assert.Contains("49", World.Log);
			Assert.Contains("FIRE PROJECTILE", World.Log);
			Assert.Contains("48", World.Log);
			Assert.NotNull(GameObject.Find("Explosion(Clone)"));
			Assert.NotNull(GameObject.Find("Key(Clone)"));
			// The fight adds 350 points, and the pet reaches level 2.
			Assert.Equal(points + 350, PlayerPrefs.GetInt("Points"));
			Assert.Equal(2, PlayerPrefs.GetInt("SharaLevel"));
			Assert.Null(Shown("PanelManager_Activity"));
			Assert.False(GameController.EnemyOn);
			// Colossus is locked in this save: no charge, no button.
			Assert.Equal((false, 0f), (Find("Button_Colossus").active, PetController.ColossusCharge));
		}
	}

	[Fact]
	public void PetLosesHealthAndDiesThenTheDiedPanelComes()
	{
		using (Level())
		{
			Play("tap SpawnTrigger");
			Assert.True(Until(() => PlayerPrefs.GetFloat("SharaCurrentHitPoints") < 100, 15));
			float hp = PlayerPrefs.GetFloat("SharaCurrentHitPoints");
			// The health bar tracks hit points over 100, e.g. 88 hit points give 0.88.
			Assert.Equal(hp / 100, Slider("Slider_PlayerHealth"), 3);
			GameObject.Find("Player").SendMessage("Heal", 5f);
			// A Heal of 5 adds exactly 5.
			Assert.Equal(hp + 5, PlayerPrefs.GetFloat("SharaCurrentHitPoints"));
			Play("key K", "wait 3.8");
			Assert.Equal(GameplayMode.Dead, PetController.Mode);
			Assert.True(Slider("Slider_PlayerHealth") <= 0);
			// The died panel has not come 3.8 s after K, but has by 4.1 s.
			Assert.NotEqual("Panel_Died", Shown("PanelManager_Game"));
			Vector3 goblin = Enemy("Goblin").transform.position;
			int lines = World.Log.Count;
			Play("wait 0.3");
			Assert.Equal("Panel_Died", Shown("PanelManager_Game"));
			Assert.Equal("Level 1-1", Text("Text_DeathLevelName"));
			Play("wait 3");
			Assert.Equal(goblin, Enemy("Goblin").transform.position);
			// After the death, the goblin stays where it was and logs no HIT or MISS for 3 s.
			Assert.DoesNotContain(World.Log.Skip(lines), l => l == "HIT" || l == "MISS");
			// Killed with no target (the pet is dead), the Goblin still goes.
			Enemy("Goblin").SendMessage("TakeDamage", 100f);
			Play("wait 0.1");
			Assert.Null(Enemy("Goblin"));
			Assert.DoesNotContain(World.Log, l => l.Contains("Exception"));
		}
	}

	[Fact]
	public void XpFillsTheBarAndTheLevelUpTakesTheNextRowOfTheTables()
	{
		// A hero saved with more health and 300 XP to go: the Faerie's 200 XP fill two thirds of the bar.
		using (Level(() => { PlayerPrefs.SetInt("SharaMaxXP", 300); PlayerPrefs.SetInt("SharaMaxHitPoints", 400); }))
		{
			Play("tap SpawnTrigger", "wait 1.5", "tap Faerie(Clone)");
			Assert.True(Until(() => !Enemy("Faerie"), 40));
			Play("wait 0.1");
			// 200 XP against the saved 300 max leaves the pet at level 1.
			Assert.Equal((200f, 1), (PlayerPrefs.GetFloat("SharaCurrentXP"), PlayerPrefs.GetInt("SharaLevel")));
			Assert.Equal(2 / 3f, Slider("Slider_PlayerXp"), 3);
			Play("tap Goblin(Clone)");
			Assert.True(Until(() => Shown("PanelManager_Game") == "Panel_LoadOut", 40));
			// The level-up takes its values from the table row: the saved 400 max hit points
			// become 115 and max XP becomes 150. XP resets to 0, and hit points fill to the new
			// 115.
			Assert.Equal((2, 115, 150, 0f), (PlayerPrefs.GetInt("SharaLevel"), PlayerPrefs.GetInt("SharaMaxHitPoints"), PlayerPrefs.GetInt("SharaMaxXP"), PlayerPrefs.GetFloat("SharaCurrentXP")));
			Assert.Equal((115f, 2.95f, 0.0021f), (PlayerPrefs.GetFloat("SharaCurrentHitPoints"), PlayerPrefs.GetFloat("SharaAttackRate"), PlayerPrefs.GetFloat("SharaSpecialCharge")));
			Assert.Equal((1f, 0f, "2"), (Slider("Slider_PlayerHealth"), Slider("Slider_PlayerXp"), Text("Text_Level")));
			Assert.True(Find("Text_LoadOutLevelUp").active);
			Assert.Equal("2", Text("Text_LoadOutLevel"));
			Play("click Button_LoadOutResume");
			Assert.Equal("Panel_Adventure", Shown("PanelManager_Game"));
		}
	}

	[Fact]
	public void SpecialHurtsWhatIsInRangeAndColossusLastsItsTime()
	{
		using (Level(() => PlayerPrefs.SetInt("SharaColossus", 1)))
		{
			// One blow leaves the crate 5 of its 20; a ground tap calls the pet off.
			Play("tap Crate", "wait 1.5", "tap Player");
			Assert.NotNull(GameObject.Find("Crate"));
			float charge = Slider("Slider_Special");
			Play("wait 1");
			// The special bar rises about 0.1 in one second.
			Assert.InRange(Slider("Slider_Special") - charge, 0.09f, 0.11f);
			Assert.False(Find("Button_Special").active);
			Assert.True(Until(() => Find("Button_Special").active, 10));
			int points = PlayerPrefs.GetInt("Points");
			Play("click Button_Special", "wait 1");
			Assert.Null(GameObject.Find("Crate"));
			// The Special breaks the damaged crate for 150 points and spends the charge to near 0.
			Assert.Equal(points + 150, PlayerPrefs.GetInt("Points"));
			Assert.InRange(PetController.SpecialAttackCharge, 0, 0.15f);

			Assert.False(Find("Button_Colossus").active);
			Assert.True(Until(() => Find("Button_Colossus").active, 10));
			// Colossus is still on after 9.5 s and over by 11.5 s.
			Play("click Button_Colossus", "wait 9.5");
			Assert.Equal((1, true, false), (PetController.Elder, Find("ElderMode").active, Find("NormalMode").active));
			Play("wait 2");
			Assert.Equal((0, false, true), (PetController.Elder, Find("ElderMode").active, Find("NormalMode").active));

			// A Goblin (45) six steps off takes the next Special's 12 +- 35%.
			Assert.True(Until(() => Find("Button_Special").active, 10));
			Transform spawn = Find("SpawnPoint_Goblin").transform;
			// The goblin spawns 6 units along -x from the pet, inside the Special's reach.
			spawn.position = Pet - Vector3.right * 6;
			spawn.SendMessage("Spawn");
			Play("click Button_Special", "wait 1");
			// 12 ± 35% spans 7.8 to 16.2, so the goblin's loss is checked between 8 and 17.
			Assert.InRange(45 - Enemy("Goblin").HitPoints, 8, 17);
		}
	}

	[Fact]
	public void PerksChangeTheOddsTheDamageAndTheHud()
	{
		using (Level())
		{
			new MessageStatMod("Dodge", 10);
			new MessageStatMod("Attack", 5);
			new MessageStatMod("Damage", 3);
			Play("wait 0.1");
			// The HUD shows the three perks at once.
			Assert.Equal(("+10", "+5", "+3"), (Text("Text_DodgeMod"), Text("Text_AttackMod"), Text("Text_DamageMod")));
			Play("tap SpawnTrigger", "wait 1.5", "tap Faerie(Clone)");
			EnemyController faerie = Enemy("Faerie");
			Assert.True(Until(() => faerie.HitPoints < 35, 20));
			// The Faerie's 60 against dodge 12 + 10; the pet's 90 + 5 against the Faerie's 14; 15 +- 1 damage + 3.
			Assert.Contains("38", World.Log);
			// With dodge at 22, the faerie's 48 no longer appears.
			Assert.DoesNotContain("48", World.Log);
			Assert.Contains("81", World.Log);
			Assert.InRange(35 - faerie.HitPoints, 17, 18);
		}
	}

	[Fact]
	public void RangedHeroHitsThroughHerProjectiles()
	{
		// Character 5 is the ranged hero, who breaks the crate for the same 150 points.
		using (Level(() => PlayerPrefs.SetInt("Character", 5)))
		{
			Play("tap Crate");
			Assert.True(Until(() => !GameObject.Find("Crate"), 15));
			Assert.Equal(150, PlayerPrefs.GetInt("Points"));
			Play("tap SpawnTrigger", "wait 1.5", "tap Faerie(Clone)");
			EnemyController faerie = Enemy("Faerie");
			Assert.True(Until(() => faerie.HitPoints < 35, 20));
			// The faerie is hurt while more than 3 units away, so the hit came from a projectile.
			Assert.True(Vector3.Distance(faerie.transform.position, Pet) > 3);
			Assert.InRange(35 - faerie.HitPoints, 9, 11);
		}
	}

	[Fact]
	public void EnemiesHoldOffAtTheGateTheLoadOutAndTheFinish()
	{
		using (Level())
		{
			// Only the enemies print these odds (Goblin 49, Faerie 48); the pet's are 75 and 76.
			int Attacks(int from) => World.Log.Skip(from).Count(l => l == "49" || l == "48");
			Play("tap SpawnTrigger", "wait 1.5");
			EnemyController goblin = Enemy("Goblin");
			Play("click Button_GateIn", "wait 1");
			int lines = World.Log.Count;
			Play("wait 5");
			// While the pet is at the gate, the goblin stays in Dead mode and neither enemy logs
			// an attack for 5 s. Leaving the gate puts it back in Pursue.
			Assert.Equal((EnemyMode.Dead, 0), (goblin.Mode, Attacks(lines)));
			Play("click Button_GateOut", "wait 0.1");
			Assert.Equal(EnemyMode.Pursue, goblin.Mode);
			Play("click Button_LoadOut", "wait 1");
			lines = World.Log.Count;
			Play("wait 5");
			// No attacks while the load-out is open; they resume within 5 s of Resume.
			Assert.Equal(0, Attacks(lines));
			Play("click Button_LoadOutResume", "wait 5");
			Assert.NotEqual(0, Attacks(lines));
			// A level-finish message stops further enemy attacks.
			new MessageLevelFinish();
			Play("wait 1");
			lines = World.Log.Count;
			Play("wait 5");
			Assert.Equal(0, Attacks(lines));
		}
	}
}
