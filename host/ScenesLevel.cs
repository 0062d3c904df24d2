// The adventure scene: one layout serves every Level_<w>-<n>. Layers: 0 what a tap can reach, 2 the pet (ignores
// taps), 8 the GUI camera's controls (a tap on them goes no further).
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	public const int GuiLayer = 8;
	static readonly string[] Heroes = { "Shara", "Snubbs", "Stig", "Gongo", "Tiko", "Zira" };

	/// <summary>What the level's parts share while the scene is built.</summary>
	public class LevelParts
	{
		public GameObject Gui, Director, Player, World;
		public GameGUI GameGui;
		public GameController Game;
		public PetController Pet;
		public UIPanelManager GamePanels, HudPanels, ActivityPanels, StorePanels;
		public Camera MainCam, GuiCam;
		public Transform Pickup(string name) => PickupPrefabs.First(p => p.name == name);
		public Transform[] PickupPrefabs, Explosion;
	}

	// The parts other files add: combat (enemies), world (door, teleporter, exit, ...), store, AR and care, services.
	static partial void LevelCombat(LevelParts l);
	static partial void LevelWorld(LevelParts l);
	static partial void LevelStore(LevelParts l);
	static partial void LevelCare(LevelParts l);
	static partial void LevelServices(LevelParts l);

	static void Level(string name)
	{
		var l = new LevelParts();
		GameObject node = Obj("CameraNode");
		node.AddComponent<NoiseMovement>();
		l.MainCam = Cam("Main Camera", node, new Vector3(0, 12, -12), Vector3.zero, "MainCamera");
		Cam("GamePlayCamera", null, new Vector3(0, 12, -12), Vector3.zero);
		l.GuiCam = Cam("GUICamera", null, new Vector3(0, 0, -1000), new Vector3(0, 0, 0), "Untagged", true);
		l.GuiCam.cullingMask = 1 << GuiLayer;
		l.World = Obj("World");
		Shape("Ground", l.World, new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60), true, "Ground");

		// Prefabs the scripts instantiate.
		Transform Fx(string n) => Prefab(Shape(n, null, Vector3.zero, Vector3.one * 0.5f)).transform;
		Transform HitText(string n) => Prefab(Add<HitTextController>(Obj(n, null, default, typeof(Rigidbody)), h => h.SpriteTextObj = h.gameObject.AddComponent<SpriteText>()).gameObject).transform;
		GameObject explosion = Obj("Explosion", null, default, typeof(BoxCollider));
		explosion.AddComponent<Explosion>().DeathObject = new Transform[0];
		l.Explosion = new[] { Prefab(explosion).transform };
		l.PickupPrefabs = new[] { "Coin", "Akodomite", "HealOrb", "Key" }.Select(PickupPrefab).ToArray();
		GameObject pointer = Obj("TargetIndicator");
		Add<Indicator>(pointer, i => { i.FX = Fx("PointerFX"); i.particleEffect = new ParticleEmitter[0]; });
		Transform pointerPrefab = Prefab(pointer).transform;

		// The pet: the normal and the Colossus model, each with its clips; the melee clip's Attack event lands the hit.
		l.Player = Obj("Player", null, new Vector3(0, 0, -4), typeof(CharacterController), typeof(AudioSource));
		l.Player.layer = 2;
		l.Player.tag = "Player";
		GameObject Model(string n, string prefix)
		{
			GameObject m = Shape(n, l.Player, Vector3.zero, new Vector3(1, 2, 1));
			Anim(m, Clip(prefix + "Idle", 1, WrapMode.Loop), Clip(prefix + "Walk", 1, WrapMode.Loop),
				Clip(prefix + "Melee", 0.6f, WrapMode.Once, new AnimationEvent(0.3f, "Attack")),
				Clip(prefix + "Special", 1.5f, WrapMode.Once, new AnimationEvent(0.8f, "SpecialHit"), new AnimationEvent(1.4f, "SpecialComplete")),
				Clip(prefix + "Elder", 1, WrapMode.Once, new AnimationEvent(0.9f, "ElderComplete")), Clip(prefix + "Heal"), Clip(prefix + "Death"));
			Selectable(m);
			Add<AnimationEvents>(m, e => { e.Weapons = new GameObject[1]; e.TrailFX = new TrailRenderer[1]; e.TargetFX = new[] { m.transform }; e.hitFX = Fx("HitFX"); });
			return m;
		}
		l.Pet = l.Player.AddComponent<PetController>();
		PetController pc = l.Pet;
		pc.NormalMode = Model("NormalMode", "");
		pc.ElderMode = Model("ElderMode", "Colossus");
		pc.Pet = pc.NormalMode;
		AnimationClip[] Clips(string c) => new[] { pc.NormalMode.animation[c].clip, pc.ElderMode.animation["Colossus" + c].clip };
		pc.IdleAnimations = Clips("Idle"); pc.WalkAnimation = Clips("Walk"); pc.MeleeAnimation = Clips("Melee");
		pc.SpecialAttackAnimation = Clips("Special"); pc.ElderAnimation = Clips("Elder"); pc.HealAnimation = Clips("Heal"); pc.DeathAnimation = Clips("Death");
		pc.PetMaterial = new Material(); pc.EyeMaterial = new Material(); pc.eyeTexture = Texs(2);
		pc.onGroundSpeed = new[] { 4f, 6f }; pc.defaultJumpAmount = new[] { 0, 0 }; pc.jumpAmountVariation = new[] { 0, 0 }; pc.JumpDistance = new[] { 0f, 0f };
		pc.attackRadius = new[] { 1f, 2f }; pc.attackDistance = new[] { 1.5f, 2.5f }; pc.damageAmount = new[] { 10f, 20f };
		pc.TextHelper = Obj("TextHelper", l.Player, new Vector3(0, 3, 0)).transform;
		pc.TextDamage = HitText("TextDamage"); pc.TextHeal = HitText("TextHeal"); pc.TextXP = HitText("TextXP");
		pc.TextName = Text("Text_PetName", l.Player);
		pc.AttackSlider = Slider("Slider_Attack", l.Player);
		pc.ProjectilePos = Obj("ProjectilePos", l.Player, new Vector3(0, 0.5f, 1)).transform;
		pc.TransformEffect = Fx("TransformFX");
		pc.ShadowObject = Shape("Shadow", l.Player, Vector3.zero, new Vector3(1, 0.01f, 1)).transform;
		pc.CameraTarget = Obj("CameraTarget", l.Player, new Vector3(0, 1, 0)).transform;
		pc.KeyObject = Shape("KeyObject", l.Player, new Vector3(0, 2.5f, 0), Vector3.one * 0.3f);
		pc.KeyPositionY = new[] { 2.5f, 4f };

		// The GUI: panel managers, the HUD and the start, pause, load-out, award, finish and died panels.
		l.Gui = Obj("GUI", null, new Vector3(0, 0, -990));
		GameGUI g = l.GameGui = l.Gui.AddComponent<GameGUI>();
		l.GamePanels = g.PanelManager_Game = Panels("PanelManager_Game", l.Gui, null, "Panel_Start", "Panel_Adventure", "Panel_Pause",
			"Panel_LoadOut", "Panel_Award", "Panel_Finish", "Panel_Died", "Panel_Extras", "Panel_AR", "Panel_ARInfo");
		l.HudPanels = g.PanelManager_HUD = Panels("PanelManager_HUD", l.Gui, null, "Player_HUD");
		l.ActivityPanels = g.PanelManager_Activity = Panels("PanelManager_Activity", l.Gui, null, "Enemy_HUD", "Cleaning_HUD", "Feeding_HUD", "Training_HUD");
		l.StorePanels = g.PanelManager_Store = Panels("PanelManager_Store", l.Gui, null, "Panel_Store", "Panel_Bank");
		GameObject hud = Panel(l.HudPanels, "Player_HUD"), start = Panel(l.GamePanels, "Panel_Start"), adventure = Panel(l.GamePanels, "Panel_Adventure");
		GameObject pause = Panel(l.GamePanels, "Panel_Pause"), loadOut = Panel(l.GamePanels, "Panel_LoadOut"), finish = Panel(l.GamePanels, "Panel_Finish");
		GameObject died = Panel(l.GamePanels, "Panel_Died"), award = Panel(l.GamePanels, "Panel_Award"), enemyHud = Panel(l.ActivityPanels, "Enemy_HUD");
		UISlider HudSlider(string n, string method) { UISlider s = Slider(n, hud); Add<HelperSlider>(s.gameObject, h => { h.GameObjectWithScript = l.Gui; h.MethodToInvoke = method; }); return s; }
		g.PlayerHealth = HudSlider("Slider_PlayerHealth", "SetPlayerHealth");
		g.PlayerXP = HudSlider("Slider_PlayerXp", "SetPlayerXP");
		g.AkodomiteText = Text("Text_Akodomite", hud); g.CoinText = Text("Text_Coins", hud);
		g.LevelText = Text("Text_Level", hud); g.PointsText = Text("Text_Points", hud);
		g.Text_DodgeMod = Text("Text_DodgeMod", hud); g.Text_AttackMod = Text("Text_AttackMod", hud); g.Text_DamageMod = Text("Text_DamageMod", hud);
		g.ButtonColossus = Button("Button_Colossus", hud, g, "ElderOn").gameObject; g.SliderColossus = Slider("Slider_Colossus", hud);
		g.ButtonSpecial = Button("Button_Special", hud, g, "SpecialOn").gameObject; g.SliderSpecial = Slider("Slider_Special", hud);
		UIButton pauseButton = Button("Button_Pause", hud, g, "PauseGame");
		pauseButton.gameObject.layer = GuiLayer;
		pauseButton.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
		pauseButton.transform.localPosition = new Vector3(-5.5f, 4, 10);
		Button("Button_LoadOut", hud, g, "LoadOut");
		g.EnemyNameText = Text("Text_EnemyName", enemyHud); g.EnemyLevelText = Text("Text_EnemyLevel", enemyHud); g.EnemyHealth = Slider("Slider_EnemyHealth", enemyHud);
		g.Text_StartLevelName = Text("Text_StartLevelName", start);
		Button("Button_ARInfo", adventure, g, "ARInfo");
		Button("Button_ARInfoResume", Panel(l.GamePanels, "Panel_ARInfo"), g, "ResumeGame");
		Button("Button_Resume", pause, g, "ResumeGame"); Button("Button_Menu", pause, g, "Menu");
		Button("Button_LevelSelect", pause, g, "LevelSelect"); Button("Button_CharacterSelect", pause, g, "CharacterSelect");
		Button("Button_PauseStore", pause, g, "StoreOn");
		g.Text_LoadOutName = Text("Text_LoadOutName", loadOut);
		g.Text_LoadOutLevelUp = Text("Text_LoadOutLevelUp", loadOut).gameObject;
		HelperPref Pref(string n, string pref, bool name = false) => Add<HelperPref>(Text(n, loadOut).gameObject, h => { h.Pref = pref; h.AdventureUI = !name; h.Name = name; });
		Pref("Text_LoadOutHeroName", "", true);
		g.Pref_LoadOutLevel = Pref("Text_LoadOutLevel", "Level"); g.Pref_LoadOutHealth = Pref("Text_LoadOutHealth", "MaxHitPoints");
		g.Pref_LoadOutAttack = Pref("Text_LoadOutAttack", "Attack"); g.Pref_LoadOutDodge = Pref("Text_LoadOutDodge", "Dodge");
		Button("Button_LoadOutResume", loadOut, g, "LoadOutResume");
		g.AwardText = Text("Text_AwardText", award); g.AwardStat = Text("Text_AwardStat", award); g.AwardCurrency = Text("Text_AwardCurrency", award);
		Button("Button_AwardResume", award, g, "AwardResumeGame");
		g.Text_FinishLevelName = Text("Text_FinishLevelName", finish);
		g.RuinsImage = Shape("RuinsImage", finish, Vector3.zero, Vector3.one);
		Anim(g.RuinsImage, Clip("RuinsIn"));
		g.Slider_Star1 = Slider("Slider_Star1", finish); g.Slider_Star2 = Slider("Slider_Star2", finish); g.Slider_Star3 = Slider("Slider_Star3", finish);
		g.Text_FinishFeedback = Text("Text_FinishFeedback", finish);
		g.Button_FinishPlay = Button("Button_FinishPlay", finish, g, "PlayAgain").gameObject;
		g.Button_FinishStore = Button("Button_FinishStore", finish, g, "StoreOnFromFinish").gameObject;
		Button("Button_NextLevel", finish, g, "NextLevel"); Button("Button_FinishMenu", finish, g, "Menu");
		g.Time_Container = Obj("Time_Container", finish); g.Score_Container = Obj("Score_Container", finish);
		g.Text_Time = Text("Text_Time", g.Time_Container); g.Text_TimeBest = Text("Text_TimeBest", g.Time_Container);
		g.Text_Score = Text("Text_Score", g.Score_Container); g.Text_ScoreBest = Text("Text_ScoreBest", g.Score_Container);
		g.Text_DeathLevelName = Text("Text_DeathLevelName", died);
		Button("Button_DiedPlay", died, g, "PlayAgain"); Button("Button_DiedStore", died, g, "StoreOnFromDeath");
		Button("Button_DiedLevelSelect", died, g, "ToLevelSelect"); Button("Button_DiedExtras", died, g, "ExtrasOn");
		Button("Button_ExtrasBack", Panel(l.GamePanels, "Panel_Extras"), g, "ExtrasBack");
		g.ExtrasController = Obj("ExtrasController", l.Gui); // always active: the pause (its Facebook button) and store set it up
		g.StoreGUI = Obj("StoreGUI", l.Gui);
		g.StartGUI = start;
		g.VictorySound = Sound("VictorySound", l.Gui).gameObject; g.LevelUpSound = Sound("LevelUpSound", l.Gui).gameObject;
		g.WhiteOut = Shape("WhiteOut", l.Gui, Vector3.zero, Vector3.one);
		g.CharacterPos = Obj("CharacterPos", finish).transform; g.CharacterPosDeath = Obj("CharacterPosDeath", died).transform; g.CharacterPosLoadOut = Obj("CharacterPosLoadOut", loadOut).transform;
		g.CharacterPrefab = Heroes.Select(h => Prefab(Shape(h + "Model", null, Vector3.zero, Vector3.one)).transform).ToArray();
		g.LevelUpFX = Fx("LevelUpFX");
		Transform Flash(string n, Color from, Color to) => Prefab(Add<ScreenFlash>(Shape(n, null, Vector3.zero, Vector3.one), f => { f.StartColor = from; f.EndColor = to; f.Duration = 0.5f; }).gameObject).transform;
		g.ScreenDamageFX = Flash("ScreenDamageFX", Color.red, Color.clear); g.ScreenWhiteOutFX = Flash("ScreenWhiteOutFX", Color.white, Color.clear);
		g.SolidWhiteOutFX = Flash("SolidWhiteOutFX", Color.white, Color.clear);
		g.BGMaterial = new Material();

		// The director: taps, pickups, the pointer and the mini games.
		l.Director = Obj("GameDirector");
		GameController gc = l.Game = l.Director.AddComponent<GameController>();
		gc.PointerMesh = Enumerable.Repeat(pointerPrefab, 6).ToArray();
		gc.layerMask = 1; gc.layerMaskGUI = 1 << GuiLayer;
		gc.TextCoin = HitText("TextCoin"); gc.TextAkodomite = HitText("TextAkodomite");
		gc.GUICam = l.GuiCam; gc.ARCam = l.MainCam;
		gc.IndicatorSound = Sound("IndicatorSound", l.Director); gc.CoinSound = Sound("CoinSound", l.Director); gc.GemSound = Sound("GemSound", l.Director);
		gc.CleaningGame = Obj("CleaningGame"); gc.TrainingGame = Obj("TrainingGame"); gc.FeedingGame = Obj("FeedingGame");

		// A breakable crate near the start.
		Breakable("Crate", l, new Vector3(3, 0.5f, 0));

		LevelCombat(l); LevelWorld(l); LevelStore(l); LevelCare(l); LevelServices(l);
	}

	// The selection materials are picked by hero number: one for each of the six.
	public static SelectionUtilities Selectable(GameObject g) => Add<SelectionUtilities>(g, s =>
	{
		s.BaseMaterial = s.FlashOutMaterial = s.DamageMaterial = new Material();
		s.SelectionMaterial = Heroes.Select(h => new Material()).ToArray();
	});

	// A pickup (the multiplayer scene's loot too): a solid box a tap reaches, pushed out by its script.
	public static Transform PickupPrefab(string n)
	{
		GameObject p = Shape(n, null, Vector3.zero, Vector3.one * 0.6f, true, "PickUp");
		p.AddComponent<Rigidbody>();
		Transform fx = Prefab(Shape("PickUpFX", null, Vector3.zero, Vector3.one * 0.5f)).transform;
		if (n == "Key") Add<PickUpKey>(p, k => { k.objRenderer = p.renderer; k.DeathFX = fx; });
		else Add<PickUp>(p, k => { k.objRenderer = p.renderer; k.DeathFX = fx; k.lifeTime = 10; });
		Selectable(p);
		return Prefab(p).transform;
	}

	public static GameObject Breakable(string name, LevelParts l, Vector3 pos)
	{
		GameObject c = Shape(name, l.World, pos, Vector3.one, true, "Destructable");
		Add<DestructableObject>(c, d => { d.Explosion = l.Explosion[0]; d.PickUp = new[] { l.Pickup("Coin"), l.Pickup("Akodomite"), l.Pickup("HealOrb") }; d.TotalHitPoints = 20; });
		Selectable(c);
		return c;
	}
}
