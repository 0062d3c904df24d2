/*
 * Drives the Multiplayer scene through host commands and checks both directions of the peer
 * protocol. What this device sends is read back from World.Log lines that start with "GameKit
 * send", and what arrives is injected as peer lines. Each test starts a fresh scene with
 * World.Play, then advances time with wait lines or Host.Run, so every assertion sees the state
 * after those frames. Statics such as PetMultiplayerController.Elder and the activity objects are
 * read or set directly. Several checks run inside World.WithDecimalComma to show that numbers
 * travel with a decimal point in both directions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The Multiplayer scene played from the host, the other device's messages given as `peer` lines.
public class MultiplayerTests
{
	/// <summary>
	/// Runs each host command in order and fails on the first one Host.Exec rejects, naming that
	/// command in the failure.
	/// </summary>
	static void Play(params string[] lines)
	{
		foreach (string l in lines) Assert.True(Host.Exec(l), l);
	}
	/// <summary>
	/// Returns the most recent send that begins with the given prefix, or null if nothing matching
	/// was sent, so a trailing space in the prefix pins down an exact message name.
	/// </summary>
	static string Sent(string what) => World.Log.LastOrDefault(l => l.StartsWith("GameKit send " + what));
	/// <summary>
	/// Looked up again on every use, so a check fails once Player2 is gone instead of holding a
	/// stale reference.
	/// </summary>
	static PetMultiplayerController P2 => GameObject.Find("Player2").GetComponent<PetMultiplayerController>();
	/// <summary>
	/// Matches anywhere inside a log line, whereas Sent needs the text at the start.
	/// </summary>
	static bool Logged(string s) => World.Log.Any(l => l.Contains(s));

	[Fact]
	public void TapsGoToThePeerAndThePeerDrivesPlayer2()
	{
		World.Play("Multiplayer", true);
		Play("wait 1", "tap Player2", "wait 1");
		// This position comes back as the first three fields of the sent player2Action packet,
		// -3|0|0.
		Assert.Equal(new Vector3(-3, 0, 0), GameObject.Find("Player").transform.position);
		Play("tap Crate1", "wait 3");
		// The packet fields are, in order: the sender's pet position, the target kind, a point,
		// and the target's name.
		Assert.Matches(@"^GameKit send Adventure player2Action -3\|0\|0\|Destructable\|.*\|Crate1$", Sent("Adventure player2Action"));
		Assert.NotNull(Sent("Crate1 TakeRemoteDamage "));
		Assert.Null(GameObject.Find("Crate1"));
		// Both devices hit Crate2 (10) at once, this one with a decimal comma: each sends its own damage, and all count.
		World.WithDecimalComma(() =>
		{
			GameObject.Find("Crate2").SendMessage("TakeDamage", 2.5f);
			// The amount goes out with a decimal point even though the device uses a comma.
			Assert.Equal("GameKit send Crate2 TakeRemoteDamage 2.5", Sent("Crate2 TakeRemoteDamage "));
			Play("peer Crate2 TakeRemoteDamage 7.25", "wait 0.1");
			// 2.5 from this device plus 7.25 from the peer makes 9.75, short of Crate2's 10, so
			// the crate must still stand.
			Assert.NotNull(GameObject.Find("Crate2"));
		});
		// The further 0.25 brings the total to exactly 10, which has to destroy Crate2 during the
		// four-second wait.
		Play("peer Crate2 TakeRemoteDamage 0.25", "peer SpawnPoint2 SpawnedByOtherPlayer Enemy77", "peer Adventure player2Action 3|0|0|Enemy|1|0|17|Enemy77", "wait 4");
		Assert.Null(GameObject.Find("Crate2"));
		// The partner's pet hits Enemy77 here, but its damage comes from the partner's device alone.
		Assert.Null(Sent("Enemy77 takeRemoteDamage "));
		// Still at 40 after Player2's hits, because only the peer's takeRemoteDamage may lower it.
		Assert.Equal(40, GameObject.Find("Enemy77").GetComponent<EnemyControllerMP>().HitPoints);
		Assert.True(P2.transform.position.z > 5);
		// The second field is the loot roll; 95 is above 90, so the kill must drop a HealOrb, by
		// the same rule checked at the end of the enemy test.
		Play("peer Enemy77 takeRemoteDamage 100|95", "wait 0.1");
		Assert.Null(GameObject.Find("Enemy77"));
		Assert.NotNull(GameObject.Find("HealOrb(Clone)"));
		Play("tap SpawnTrigger", "wait 3");
		// The name of the spawned enemy is the last space-separated word of that send.
		string spawned = Sent("SpawnPoint1 SpawnedByOtherPlayer ").Split(' ').Last();
		Play("tap " + spawned);
		Assert.Equal("Grub", GameObject.Find("Text_EnemyInfo").GetComponent<SpriteText>().Text);
		// The "receiver" check catches Unity's SendMessage error for a message that no component
		// handles.
		Assert.False(Logged("Exception") || Logged("receiver"));
	}

	[Fact]
	public void PartnerMessagesSetPlayer2AndItsPointer()
	{
		World.Play("Multiplayer", true);
		// Three fields are fewer than the packet needs, so the only expected result is an error
		// line.
		Play("wait 0.5", "peer Adventure player2Action 1|2|3");
		Assert.True(Logged("ERROR>> Adventure.player2Action: Did not receieve enough params"));
		Play("peer Adventure player2Action 3|0|1|Ground|6|0|2|Ground");
		// The look target is the sent point raised by 2 in y: 0 becomes 2 here, and 1.5 becomes
		// 3.5 further down.
		Assert.Equal(new Vector3(6, 2, 2), P2.LookAtTarget);
		// Player2 is not placed at 3|0|1 at once; z stays under 0.5 while it walks toward (6,0,2).
		Assert.True(P2.transform.position.z < 0.5f);
		Play("wait 2");
		Assert.True(Vector3.Distance(P2.transform.position, new Vector3(6, 0, 2)) < 1.5f);
		Play("peer Adventure player2Action 20|0|0|Ground|20|0|0|Ground");
		// With a first triple of 20|0|0 the position must match immediately, unlike after the
		// 3|0|1 packet.
		Assert.Equal(new Vector3(20, 0, 0), P2.transform.position);
		// The numbers go and come with a decimal point whatever the device's language.
		World.WithDecimalComma(() =>
		{
			// The peer's -4|1.5|6 must parse by its decimal point under a comma locale.
			Play("peer Adventure player2Action 3|0|0|Destructable|-4|1.5|6|Crate1", "tap Crate2");
			Assert.Equal("Crate1", P2.TargetObject.name);
			Assert.Equal(3.5f, P2.LookAtTarget.y);
			Assert.Equal(1.5f, P2.TargetBounds);
			// Each number in the reply may use only a point as its decimal separator.
			Assert.Matches(@"^GameKit send Adventure player2Action -3\|0\|0\|Destructable\|-?\d+(\.\d+)?\|\d+(\.\d+)?\|\d+(\.\d+)?\|Crate2$", Sent("Adventure player2Action"));
		});
		Play("peer Adventure Player2AssignedNewTarget Nobody");
		// An unknown target name leaves the previous target in place.
		Assert.Equal("Crate1", P2.TargetObject.name);
		Play("peer Adventure Player2AssignedNewTarget Guard");
		Assert.Equal("Guard", P2.TargetObject.name);
		// The Guard gives bounds of 0.5 where Crate1 gave 1.5, so the bounds follow the current
		// target.
		Assert.Equal(0.5f, P2.TargetBounds);
		// The single Indicator whose Pet is Player2 must be parented under the new target.
		Assert.Equal(GameObject.Find("Guard").transform, Object.FindObjectsOfType(typeof(Indicator)).Cast<Indicator>().Single(i => i.Pet == P2.gameObject).transform.parent);
		// Targets gone here: Player2 walks to the tapped point.
		Play("peer Adventure player2Action 3|0|0|Destructable|-4|1.5|6|Gone", "peer Adventure player2Action 3|0|0|Enemy|1|0|17|Gone");
		Assert.False(Logged("Exception"));
		// With no object named Gone, the packet must not throw; the target clears and the last
		// point, (1,0,17), becomes the walk goal.
		Assert.Equal((null, new Vector3(1, 0, 17)), (P2.TargetObject, P2.MoveToTargetPosition));

		// Its hits go to the activity of its mode.
		HitTriggers feed = new GameObject("Feed").AddComponent<HitTriggers>(), petting = new GameObject("Petting").AddComponent<HitTriggers>();
		(PetMultiplayerController.FeedActivity, PetMultiplayerController.PettingActivity) = (feed.gameObject, petting.gameObject);
		P2.Mode = GameplayMode.Petting;
		P2.HitTrigger();
		// In Petting mode the hit goes to the petting activity alone.
		Assert.Equal((0, 1), (feed.Count, petting.Count));
	}

	[Fact]
	public void EnemiesSyncAndTakeRemoteDamageRejectingBadPackets()
	{
		World.Play("Multiplayer", true);
		Play("wait 0.5");
		var guard = GameObject.Find("Guard").GetComponent<EnemyControllerMP>();
		SpriteText akoText = GameObject.Find("Text_AkodomiteText").GetComponent<SpriteText>();
		Assert.Equal("0", akoText.Text);
		Vector3 at = guard.transform.position;
		// Each packet logs one error: "1|2" has too few fields, while NaN and x fail as
		// coordinates.
		foreach (string bad in new[] { "1|2", "NaN|0|0|Player", "x|0|0|Player" }) Play("peer Guard SyncTheEnemy " + bad);
		Assert.Equal(3, World.Log.Count(l => l == "ERROR> EnemyControllerMP.SyncTheEnemy did not recieve valid data"));
		// A valid sync one unit along x keeps the Guard within one unit of where it was.
		Play("peer Guard SyncTheEnemy " + (at.x + 1) + "|0|" + at.z + "|Player");
		Assert.True(Vector3.Distance(at, guard.transform.position) < 1);
		// The numbers go with a point, whatever this device's locale.
		World.WithDecimalComma(() =>
		{
			// Inside WithDecimalComma, coordinates written with a point must still parse.
			Play("peer Guard SyncTheEnemy -3.5|0|3.5|Player2");
			Assert.True(Vector3.Distance(new Vector3(-3.5f, 0, 3.5f), guard.transform.position) < 0.5f);
			// "5" is too short, while x and Infinity are rejected as values, which gives the two
			// valid-params errors.
			Play("peer Guard takeRemoteDamage 5", "peer Guard takeRemoteDamage x|3", "peer Guard takeRemoteDamage Infinity|3");
			Assert.True(Logged("takeRemoteDamage: Did not receieve enough params"));
			Assert.Equal(2, World.Log.Count(l => l.EndsWith("takeRemoteDamage: Did not receive valid params")));
			Play("peer Guard takeRemoteDamage 9.5|60");
			// The Guard starts at 40, so 9.5 damage leaves 30.5, and damage received from the peer
			// is not echoed back.
			Assert.Equal(30.5f, guard.HitPoints);
			Assert.Null(Sent("Guard takeRemoteDamage"));
			// Damage dealt on this device is sent on, with its amount written with a point.
			guard.SendMessage("TakeDamage", 0.5f);
			Assert.StartsWith("GameKit send Guard takeRemoteDamage 0.5|", Sent("Guard takeRemoteDamage"));
		});
		// 30.5, less 0.5 and then 30, leaves nothing; the roll of 60 falls between 51 and 90, so
		// the single pickup is Akodomite.
		Play("peer Guard takeRemoteDamage 30|60", "wait 0.1");
		Assert.Null(GameObject.Find("Guard"));
		Assert.Single(Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>(), t => t.CompareTag("PickUp"));
		Assert.NotNull(GameObject.Find("Akodomite(Clone)"));
		Play("wait 1.5", "tap Akodomite(Clone)");
		int ako = PlayerPrefs.GetInt("Akodomite");
		// One pickup adds between 1 and 3 Akodomite, shown both as a "+n" text and in the HUD
		// counter.
		Assert.InRange(ako, 1, 3);
		Assert.Contains(Object.FindObjectsOfType(typeof(SpriteText)).Cast<SpriteText>(), t => t.Text == "+" + ako);
		Assert.Equal("" + ako, akoText.Text);
		Assert.False(Logged("receiver"));

		// Beaten here: the damage and the one loot roll go to the peer; the drop follows that roll.
		Play("peer SpawnPoint2 SpawnedByOtherPlayer Enemy5", "tap Enemy5", "wait 8");
		Assert.Null(GameObject.Find("Enemy5"));
		// The roll sent as the packet's last field also decides the drop on this device.
		int roll = int.Parse(Sent("Enemy5 takeRemoteDamage ").Split('|').Last());
		Assert.NotNull(GameObject.Find(roll > 90 ? "HealOrb(Clone)" : roll > 50 ? "Akodomite(Clone)" : "Coin(Clone)"));
	}

	[Fact]
	public void PetsTakeDamageHealTransformAndCastSpecial()
	{
		World.Play("Multiplayer", true);
		Play("wait 0.5");
		GameObject player = GameObject.Find("Player");
		UISlider health = GameObject.Find("Slider_PlayerHealth").GetComponent<UISlider>();
		// Starting from full health, 30 damage leaving 0.75 implies a maximum of 120.
		player.SendMessage("TakeDamage", 30);
		Assert.Equal(0.75f, health.Value);
		// Healing 50 caps at 120, so 12 damage then leaves 108, which is 0.9.
		player.SendMessage("Heal", 50);
		player.SendMessage("TakeDamage", 12);
		Assert.Equal(0.9f, health.Value, 3);

		Play("click Button_Elder");
		// The Elder form swaps the model and must end after about ten seconds.
		Assert.Equal(1, PetMultiplayerController.Elder);
		Assert.False(player.transform.Find("Model").gameObject.active);
		Assert.True(player.transform.Find("Model_Elder").gameObject.active);
		Play("wait 10.1");
		Assert.Equal(0, PetMultiplayerController.Elder);
		Assert.True(player.transform.Find("Model").gameObject.active);

		// Special: 50 to each enemy of EnemyContainer within 10; the guard (40) falls.
		Play("peer Guard SyncTheEnemy -3|0|8|Player", "peer SpawnPoint2 SpawnedByOtherPlayer Enemy9", "click Button_Special", "wait 0.1");
		// The special's 50 damage to the Guard is also sent to the peer.
		Assert.StartsWith("GameKit send Guard takeRemoteDamage 50|", Sent("Guard"));
		Assert.Null(GameObject.Find("Guard"));
		Assert.NotNull(GameObject.Find("Enemy9"));

		// 120 damage exceeds the 108 remaining, so the pet dies.
		player.SendMessage("TakeDamage", 120);
		Play("wait 0.1");
		// Unity's bool conversion is false for a destroyed object.
		Assert.False(player);
		// The Guard killed earlier is back, so the scene is expected to have reset.
		Assert.NotNull(GameObject.Find("Guard"));
		// The old slider must be destroyed, since otherwise the 0 fails the check, and its
		// replacement must read full.
		Assert.Equal(1, health ? 0 : GameObject.Find("Slider_PlayerHealth").GetComponent<UISlider>().Value);
	}

	[Fact]
	public void RangedAttackFiresAProjectileAndFeedModeJumps()
	{
		World.Play("Multiplayer", true);
		Play("wait 0.5", "peer Guard SyncTheEnemy 3|0|6|Player2");
		P2.CombatMode = CombatModeEnum.Ranged;
		Play("peer Adventure Player2AssignedNewTarget Guard");
		Projectile shot = null;
		// Polls every 0.01 s for at most 1.8 s until a Projectile exists.
		for (int i = 0; i < 180 && !shot; i++) { Host.Run(0.01f); shot = (Projectile)Object.FindObjectOfType(typeof(Projectile)); }
		Assert.StartsWith("Projectile", shot.name);
		// The shot starts with its Body hidden and must be gone within 0.3 s.
		Assert.False(shot.transform.Find("Body").gameObject.active);
		Play("wait 0.3");
		Assert.False(shot);

		// Feed: standing on a raised spot right under its target, it jumps.
		GameObject step = new GameObject("Step");
		// A box 3 tall, centred on the pet, reaches 1.5 above it, which is where the pet is then
		// placed.
		step.AddComponent<BoxCollider>().size = new Vector3(2, 3, 2);
		step.transform.position = P2.transform.position;
		P2.transform.position += Vector3.up * 1.5f;
		P2.Mode = GameplayMode.Feed;
		// The target sits 1 unit directly above the pet.
		P2.MoveToTargetPosition = P2.transform.position + Vector3.up;
		Play("wait 0.3");
		Assert.True(P2.transform.position.y > 1.7f);
	}
}
