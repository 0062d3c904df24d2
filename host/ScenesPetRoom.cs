// The pet room: the older pet controller (GameController_old) with its HUD, panels and toy buttons, the activity
// config and its labels, the smashing pet (EpicController) and the cleaning pet's dirt shader.
using UnityEngine;

public static partial class Scenes
{
	static void PetRoom()
	{
		// EpicController's PetTarget reads Camera.main when first touched: the camera comes first.
		Cam("Main Camera", null, new Vector3(0, 4, -8), Vector3.zero, "MainCamera");
		GameObject director = Obj("GameDirector");
		Add<TimeMaster>(director);
		Add<XML_ActivityConfig>(director, x => x._FileName = "ActivityConfig");
		GameObject ar = Obj("ARCamera", null, default, typeof(ARCameraDevice));

		GameObject gui = Obj("GUI");
		// Added before the panel manager so that its Awake finds the reward texts and toy buttons before panels hide.
		Add<GameController_old>(gui, c =>
		{
			c.ARCamera = ar;
			c.HUD = Obj("HUD", gui, new Vector3(0, 3, 0));
			c.EnergyBar = Slider("Slider_Energy", c.HUD);
			c.HealthBar = Slider("Slider_Health", c.HUD);
			c.ExperienceBar = Slider("Slider_Experience", c.HUD);
			c.LevelNumber = Text("Text_Level", c.HUD);
			c.CoinAmount = Text("Text_Coins", c.HUD);
			c.CrystalAmount = Text("Text_Crystals", c.HUD);
			c.LaserController = Obj("Laser");
			c.BallController = Obj("Ball");
			c.FeedController = Obj("Feed");
			Obj("Petting");
			c.ActivityPanel = Obj("ActivityPanel", gui);
			c.CameraPanel = Obj("CameraPanel", gui);
			c.SocialPanel = Obj("SocialPanel", gui);
			c.LaserPanel = Obj("LaserPanel", gui);
			c.BallPanel = Obj("BallPanel", gui);
			UIPanelManager pm = c.mainMenu = Panels("PanelManager_PetRoom", gui, null, "Panel_Action", "Panel_Reward", "Panel_Toy_Laser", "Panel_Toy_Ball", "Panel_Quit");
			GameObject action = Panel(pm, "Panel_Action");
			foreach (string m in new[] { "ActivityOn", "ToyOn", "ActivateCamera", "ActivateSocial", "HUDIn", "HUDOut", "RewardIn", "FeedOn", "PettingOn" })
				Button("Button_" + m, action, c, m);
			foreach (string toy in new[] { "Laser", "Ball" })
			{
				var b = Button<UIBtnChangePanel>("Button_" + toy, action, c, toy + "On");
				b.panelManager = pm; b.panel = "Panel_Toy_" + toy;
				var p = Button<UIBtnChangePanel>("Button_Pause" + toy, Panel(pm, "Panel_Toy_" + toy), c, "PauseActivity");
				p.panelManager = pm; p.panel = "Panel_Quit";
				foreach (Field f in System.Enum.GetValues(typeof(Field)))
					Add<XML_DynamicText>(Obj("Label_" + toy + f, toy == "Laser" ? c.LaserPanel : c.BallPanel), t =>
					{
						t.TextObject = t.gameObject.AddComponent<SpriteText>();
						t.ActivityType = System.Enum.Parse<Activity>(toy); t.ActivityField = f;
					});
			}
			for (int i = 1; i <= 3; i++) Text("Text_Reward" + i, Panel(pm, "Panel_Reward"));
			Button("Button_ActionIn", Panel(pm, "Panel_Reward"), c, "ActionIn");
			Button("Button_QuitNo", Panel(pm, "Panel_Quit"), c, "CancelQuitActivity");
			var quit = Button<UIBtnChangePanel>("Button_QuitYes", Panel(pm, "Panel_Quit"), c, "QuitActivity");
			quit.panelManager = pm; quit.panel = "Panel_Action";
			Button("Button_Light", c.CameraPanel, c, "LightOn");
			Button("Button_Focus", c.CameraPanel, c, "FocusOn");
		});

		// The smashing pet: walks to PetTarget, smashes its object and returns; in Feed mode it hops up to a raised target.
		Shape("Ground", null, new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20), true, "Ground");
		GameObject pet = Obj("Pet", null, new Vector3(0, 0.5f, 0));
		Add<BoxCollider>(pet, b => { b.size = Vector3.one * 0.5f; b.center = new Vector3(0, 0.25f, 0); });
		Add<Rigidbody>(pet, r => r.drag = 5);
		Add<EpicController>(pet, e =>
		{
			e.Pet = Shape("Pet_Model", pet, Vector3.zero, Vector3.one * 0.5f);
			e.IdleAnimations = new[] { Clip("Idle1", 2, WrapMode.Loop), Clip("Idle2", 3, WrapMode.Loop) };
			e.WalkAnimation = Clip("Walk", 1, WrapMode.Loop);
			e.RevealAnimation = Clip("Reveal");
			e.SmashAnimation = Clip("Smash");
			Anim(e.Pet, e.IdleAnimations[0], e.IdleAnimations[1], e.WalkAnimation, e.RevealAnimation, e.SmashAnimation);
			e.onGroundSpeed = 10; e.inAirSpeed = 2;
			e.defaultJumpAmount = 300; e.jumpAmountVariation = 50;
			e.HeadBone = Obj("Pet_Head", pet).transform;
			e.ReturnObject = Obj("PetReturn", null, Vector3.zero).transform;
			e.crateSound = Sound("Sound_Crate", pet);
			e.MagicEffect = Prefab(Obj("MagicEffect")).transform;
		});
		Shape("Crate", null, new Vector3(3, 0, 0), Vector3.one * 0.5f);

		// The cleaning pet: its dirt shader takes the saved cleanliness.
		GameObject cleaning = Obj("PetCleaning", null, new Vector3(-3, 0, 0));
		Add<CharacterController>(cleaning);
		Add<PetControllerCleaning>(cleaning, p =>
		{
			p.Pet = Shape("PetCleaning_Model", cleaning, Vector3.zero, Vector3.one * 0.5f);
			p.DirtyMaterial = p.Pet.renderer.sharedMaterial;
			p.NormalMode = Obj("NormalMode", cleaning);
			p.ElderMode = Obj("ElderMode", cleaning);
			p.IdleAnimations = new[] { Clip("Clean_Idle", 2, WrapMode.Loop), Clip("Clean_ElderIdle", 2, WrapMode.Loop) };
			Anim(p.Pet, p.IdleAnimations);
		});
	}
}
