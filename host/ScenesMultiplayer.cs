// The Multiplayer scene: two pets over GameKit. Player is this device's pet, Player2 the other device's, driven by its
// messages (`peer` lines). Breakable crates, a spawn trigger with two spawn points, a guard enemy in EnemyContainer and the
// coin and Akodomite totals.
using UnityEngine;

public static partial class Scenes
{
	const int GroundLayer = 8, IgnoreRaycast = 2;

	static void Multiplayer()
	{
		Cam("Main Camera", null, new Vector3(0, 18, -14), new Vector3(0, 0, 4), "MainCamera");
		Shape("Ground", null, new Vector3(0, -0.5f, 5), new Vector3(60, 1, 60), true, "Ground", GroundLayer);
		Sound("Sound_Objects", null);

		GameObject ui = Obj("AdventureUI");
		Slider("Slider_PlayerHealth", ui, 1);
		Slider("Slider_PlayerXp", ui);
		GameObject hud = Obj("Enemy HUD", ui);
		Slider("Slider_Enemy", hud, 1);
		Text("Text_EnemyInfo", hud);
		Text("Text_EnemyLevel", hud);
		// The coin and Akodomite totals: a StoreGUI shows the totals the adventure sends; its Start hides three empty objects.
		Add<StoreGUI>(ui, s => { s.Text_CoinText = Text("Text_CoinText", ui); s.Text_AkodomiteText = Text("Text_AkodomiteText", ui);
			s.NavButtons = Obj("NavButtons", ui); s.ConfirmationScreen = Obj("ConfirmationScreen", ui); s.ConfirmationButton = Obj("ConfirmationButton", ui); });

		// Prefabs: floating text, explosion, loot, effects, the melee sphere, the fire projectile, the pointer.
		GameObject text = Obj("HitText");
		Add<Rigidbody>(text, r => r.useGravity = false);
		Add<HitTextController>(text, h => h.SpriteTextObj = text.AddComponent<SpriteText>());
		Transform hitText = Prefab(text).transform;
		GameObject boom = Obj("Explosion");
		Add<Explosion>(boom, e => e.DeathObject = new Transform[0]);
		Transform explosion = Prefab(boom).transform;
		Transform[] loot = { PickupPrefab("Coin"), PickupPrefab("Akodomite"), PickupPrefab("HealOrb") };
		GameObject melee = Obj("MeleeSphere");
		melee.AddComponent<MeleeTrigger>();
		GameObject fire = Shape("FireAttack", null, default, Vector3.one * 0.3f);
		Add<Projectile>(fire, p => p.layerMask = ~(1 << GroundLayer | 1 << IgnoreRaycast));
		Add<Rigidbody>(Obj("Body", fire), r => r.useGravity = false);
		// The pointers follow their targets for the whole game, so this one's Indicator (which goes at a touch's
		// release) is switched off.
		GameObject pointer = Shape("TargetIndicator", null, default, new Vector3(1, 0.1f, 1));
		Add<Indicator>(pointer, i => i.enabled = false);

		Add<AdventureMultiplayerController>(Obj("Adventure"), a =>
		{
			a.PointerMesh = Prefab(pointer).transform;
			a.layerMask = ~(1 << IgnoreRaycast);
			a.TextCoin = a.TextAkodomite = hitText;
		});
		var pets = new[] { MpPet("Player", new Vector3(-3, 0, 0)), MpPet("Player2", new Vector3(3, 0, 0)) };
		Transform spell = MpPrefab("Spell"), change = MpPrefab("TransformEffect");
		Transform sphere = Prefab(melee).transform, fireAttack = Prefab(fire).transform;
		foreach (PetMultiplayerController p in pets)
		{
			p.TextDamage = p.TextHeal = p.TextXP = hitText;
			p.MeleeObj = sphere;
			p.SpellObj = spell;
			p.TransformEffect = change;
			p.FireAttack = fireAttack;
		}
		Button("Button_Elder", ui, pets[0], "ElderOn");
		Button("Button_Special", ui, pets[0], "SpecialOn");

		// Crates both devices break; enemies: the guard, and the two spawn points' enemy.
		for (int i = 1; i <= 2; i++)
		{
			GameObject crate = Shape("Crate" + i, null, new Vector3(-4 * i, 0.75f, 6), Vector3.one * 1.5f, true, "Destructable");
			Add<DestructableObjectMP>(crate, d => { d.Explosion = explosion; d.PickUp = loot; });
			MpSelection(crate, false);
		}
		GameObject container = Obj("EnemyContainer");
		GameObject enemy = MpEnemy(null, Vector3.zero, hitText, explosion, loot);
		MpEnemy(container, new Vector3(10, 0, 12), hitText, explosion, loot).name = "Guard";
		GameObject trigger = Obj("SpawnTrigger", container, new Vector3(-7, 1, 11));
		trigger.layer = IgnoreRaycast;
		Add<BoxCollider>(trigger, c => { c.isTrigger = true; c.size = new Vector3(6, 2, 4); });
		trigger.AddComponent<SpawnTrigger>();
		Transform enemyPrefab = Prefab(enemy).transform;
		Add<SpawnPointMP>(Obj("SpawnPoint1", trigger, new Vector3(-7, -1, 0)), s => s.Enemy = enemyPrefab);
		Add<SpawnPointMP>(Obj("SpawnPoint2", trigger, new Vector3(8, -1, 6)), s => s.Enemy = enemyPrefab);
	}

	static Transform MpPrefab(string name) => Prefab(Shape(name, null, default, Vector3.one * 0.5f)).transform;

	// The selection and damage looks of a target: a material for each hero's selection.
	static void MpSelection(GameObject g, bool enemy) => Add<SelectionUtilities>(g, s =>
	{
		s.Enemy = enemy;
		s.BaseMaterial = s.DamageMaterial = s.FlashOutMaterial = new Material();
		s.SelectionMaterial = new Material[6];
		for (int i = 0; i < 6; i++) s.SelectionMaterial[i] = new Material();
	});

	// A pet: its clips on itself (the melee clip lands DealDamage), a normal and an elder model.
	static PetMultiplayerController MpPet(string name, Vector3 pos)
	{
		GameObject g = Obj(name, null, pos);
		g.tag = "Player";
		g.AddComponent<CharacterController>();
		Add<Rigidbody>(g, r => r.drag = 2);
		AnimationClip idle = Clip("Idle", 2, WrapMode.Loop), walk = Clip("Walk", 1, WrapMode.Loop),
			hit = Clip("Melee", 0.5f, WrapMode.Once, new AnimationEvent(0.25f, "DealDamage"), new AnimationEvent(0.3f, "HitTrigger"));
		Anim(g, idle, walk, hit);
		MpSelection(g, false);
		return Add<PetMultiplayerController>(g, p =>
		{
			p.Pet = g;
			p.NormalMode = Obj("Model", g);
			p.ElderMode = Obj("Model_Elder", g);
			Anim(p.NormalMode, idle, walk, hit);
			Anim(p.ElderMode, idle, walk, hit);
			p.IdleAnimations = new[] { idle, idle };
			p.WalkAnimation = new[] { walk, walk };
			p.MeleeAnimation = new[] { hit, hit };
			p.onGroundSpeed = new[] { 4f, 5f };
			p.defaultJumpAmount = new[] { 300 };
			p.jumpAmountVariation = new[] { 50 };
			p.rotationDamping = 10;
			p.attackRadius = new[] { 1f, 1.2f };
			p.attackDistance = new[] { 2.5f, 3f };
			p.damageAmount = new[] { 10f, 20f };
			p.TextHelper = Obj("TextHelper", g, Vector3.up * 2).transform;
			p.NetworkObj = g.AddComponent<NetworkView>();
		});
	}

	static GameObject MpEnemy(GameObject parent, Vector3 pos, Transform hitText, Transform explosion, Transform[] loot)
	{
		GameObject g = Shape("Enemy", parent, pos, new Vector3(1.5f, 2, 1.5f), false, "Enemy");
		g.AddComponent<CharacterController>();
		Anim(g, Clip("EnemyIdle", 2, WrapMode.Loop), Clip("EnemyWalk", 1, WrapMode.Loop), Clip("EnemyAttack", 0.5f, WrapMode.Once, new AnimationEvent(0.3f, "DealDamage")));
		MpSelection(g, true);
		Add<EnemyControllerMP>(g, e =>
		{
			e.MeshObject = g;
			e.IdleAnimations = new[] { g.animation.clips[0] };
			e.WalkAnimation = g.animation.clips[1];
			e.AttackAnimation = g.animation.clips[2];
			e.onGroundSpeed = 1.5f;
			e.AttackRange = 2;
			e.damageAmount = 4;
			e.HitPointText = hitText;
			e.TextHelper = Obj("TextHelper", g, Vector3.up * 2.5f).transform;
			e.EnemyName = "Grub";
			e.EnemyLevel = "3";
			e.TotalHitPoints = 40;
			e.Explosion = explosion;
			e.PickUp = loot;
			e.RendererObj = g.renderer;
		});
		return g;
	}
}
