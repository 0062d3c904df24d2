// The adventure level's AR gate and care games: the AR system (the camera device stand-in), the AR camera and the
// image target with its own ground away from the adventure (at x 100), the gate and care buttons, and the cleaning,
// feeding and training games with their brushes, food and targets (three each: store items 11-13, 21-23, 41-43).
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static partial void LevelCare(LevelParts l)
	{
		GameGUI g = l.GameGui;
		GameController gc = l.Game;
		l.MainCam.gameObject.AddComponent<CameraStartPosition>();

		// The AR system takes the device messages; its camera starts off and is the main camera while on.
		g.AR_System = Obj("AR_System", null, default, typeof(ARCameraDevice));
		Camera arCam = Cam("AR_Cam", g.AR_System, new Vector3(100, 14, -12), new Vector3(100, 0, 0), "MainCamera");
		arCam.enabled = false;
		g.AR_Cam = arCam.gameObject;
		gc.ARCam = arCam;
		g.AR_CamTarget = Obj("AR_CamTarget", null, new Vector3(100, 14, -12)).transform;
		GameObject target = Obj("AR_ImageTarget", null, new Vector3(100, 0, 0));
		g.AR_ImageTarget = target.transform;
		Shape("AR_Ground", target, new Vector3(0, -0.5f, 0), new Vector3(24, 1, 24), true, "Ground");

		// The gate and care buttons.
		Button("Button_GateIn", Panel(l.GamePanels, "Panel_Adventure"), g, "GateIn");
		GameObject ar = Panel(l.GamePanels, "Panel_AR");
		Button("Button_GateOut", ar, g, "GateOut"); Button("Button_CameraFlash", ar, g, "CameraFlash");
		Button("Button_CleanStore", ar, g, "CleanStore"); Button("Button_FeedStore", ar, g, "FeedStore"); Button("Button_TrainStore", ar, g, "TrainStore");

		// Each game's HUD: info text and slider, and the exit button.
		GameObject Hud(string panel, string n, out SpriteText text, out UISlider slider)
		{
			GameObject h = Panel(l.ActivityPanels, panel);
			text = Text("Text_" + n + "Info", h); slider = Slider("Slider_" + n + "Info", h);
			Button("Button_" + n + "Exit", h, g, "ActivityExit");
			return h;
		}
		// A care item: blank art, and for food and targets a trigger (reach) that the pet walks into.
		Transform Item(string n, Vector3 size, int layer, Vector3 reach = default, System.Action<GameObject> add = null)
		{
			GameObject o = Shape(n, null, Vector3.zero, size, false, null, layer);
			if (add != null) { o.AddComponent<BoxCollider>().size = reach; o.collider.isTrigger = true; add(o); }
			return Prefab(o).transform;
		}
		const int PetLayer = 2;

		Hud("Cleaning_HUD", "Clean", out SpriteText cleanText, out UISlider cleanSlider);
		Add<HelperSlider>(cleanSlider.gameObject, h => { h.GameObjectWithScript = gc.CleaningGame; h.MethodToInvoke = "UpdateSlider"; });
		gc.CleaningGame.active = false;
		Add<CleaningController>(gc.CleaningGame, c =>
		{
			c.Brush = new[] { "SoftBrush", "BristleBrush", "GoldenBrush" }.Select(n => Item(n, new Vector3(0.3f, 0.6f, 0.3f), 0)).ToArray();
			c.layerMask = 1 << PetLayer; c.CleanSpeed = 0.1f; c.AR_Cam = arCam;
			c.InfoText = cleanText; c.InfoSlider = cleanSlider;
			c.Descriptions = new[] { "FILTHY", "DIRTY", "SCRUFFY", "CLEAN", "SPARKLING" };
			c.ProgressSound = Sound("CleanProgressSound", gc.CleaningGame); c.VictorySound = Sound("CleanVictorySound", gc.CleaningGame);
		});

		Hud("Feeding_HUD", "Feed", out SpriteText feedText, out UISlider feedSlider);
		Add<HelperSlider>(feedSlider.gameObject, h => { h.GameObjectWithScript = gc.FeedingGame; h.MethodToInvoke = "UpdateSlider"; });
		gc.FeedingGame.active = false;
		float[] meals = { 0.25f, 0.35f, 0.5f };
		Add<FeedingController>(gc.FeedingGame, c =>
		{
			c.FoodObject = new[] { "Berries", "Fish", "Feast" }.Select((n, i) => Item(n, Vector3.one * 0.8f, PetLayer, Vector3.one * 1.5f, o => Add<FoodTrigger>(o, f => f.amount = meals[i]))).ToArray();
			c.layerMask = 1; c.ARCam = arCam;
			c.InfoText = feedText; c.InfoSlider = feedSlider;
			c.Descriptions = new[] { "STARVING", "HUNGRY", "PECKISH", "FED", "FULL" };
			c.Sound = Sound("FeedSound", gc.FeedingGame);
			c.ProgressSound = Sound("FeedProgressSound", gc.FeedingGame); c.VictorySound = Sound("FeedVictorySound", gc.FeedingGame);
		});

		// Training: the info text counts down with its timer and calls TimeUp on the training game at zero.
		GameObject trainHud = Hud("Training_HUD", "Train", out SpriteText trainText, out UISlider trainSlider);
		gc.TrainingGame.active = false;
		Add<TextTimer>(trainText.gameObject, t =>
		{
			t.TextDisplay = trainText; t.type = TimerType.CountDown; t.display = DisplayType.Seconds; t.TimerLengthInSeconds = 30;
			t.ScriptWithMethodToInvoke = gc.TrainingGame; t.MethodToInvoke = "TimeUp";
		});
		Add<TrainingController>(gc.TrainingGame, c =>
		{
			c.CollectObject = new[] { "Ball", "Ring", "Star" }.Select(n => Item(n, Vector3.one, PetLayer, new Vector3(3, 1, 3), o => o.AddComponent<TrainTrigger>())).ToArray();
			c.DefaultTargetAmount = 3; c.GameHUD = trainHud; c.ImageTarget = g.AR_ImageTarget;
			c.InfoText = trainText; c.InfoSlider = trainSlider;
			c.ProgressSound = Sound("TrainProgressSound", gc.TrainingGame); c.VictorySound = Sound("TrainVictorySound", gc.TrainingGame);
		});
	}
}
