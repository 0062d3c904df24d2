// The title scenes: SplashScreen, TitleScreen and LoadingScreen.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the splash scene: one SplashScreen on the Splash object takes three images, each at
	/// the origin with unit scale, with a display time of 3, a fade time of 1, and white and clear
	/// as its solid and see-through colours.
	/// </summary>
	static void Splash()
	{
		GameObject images = Obj("Splash");
		var s = Add<SplashScreen>(images, x =>
		{
			x.Image1 = Shape("Image1", images, Vector3.zero, Vector3.one);
			x.Image2 = Shape("Image2", images, Vector3.zero, Vector3.one);
			x.Image3 = Shape("Image3", images, Vector3.zero, Vector3.one);
			x.DisplayTime = 3; x.FadeTime = 1;
			x.Solid = Color.white; x.Alpha = Color.clear;
		});
		// The main camera stands 10 units back on z, unrotated and tagged MainCamera; Loading and
		// Title place theirs the same way.
		Cam("Main Camera", null, new Vector3(0, 0, -10), Vector3.zero, "MainCamera");
	}

	static void Loading()
	{
		GameObject gui = Obj("GUI");
		// LevelLoader gets its progress slider through Add's initializer, so the slider is set on
		// the component as it is added.
		Add<LevelLoader>(gui, l => l.LoadSlider = Slider("Slider_Loading", gui));
		Cam("Main Camera", null, new Vector3(0, 0, -10), Vector3.zero, "MainCamera");
	}

	static void Title()
	{
		// The camera comes first here; the TitleScreen below is added bare with AddComponent so
		// that the panels, buttons and controllers built afterwards can name it, and its fields
		// are filled in step by step as their objects are made.
		Cam("Main Camera", null, new Vector3(0, 0, -10), Vector3.zero, "MainCamera");
		GameObject gui = Obj("GUI");
		GameObject calls = Obj("WebCalls");
		// Both web-call components share the one WebCalls object at the scene root.
		Add<TitleWebCalls>(calls);
		Add<StoreWebCalls>(calls);
		var title = gui.AddComponent<TitleScreen>();
		// Fourteen panels under one manager; every later Panel(pm, …) call uses a name from this
		// list, so a panel used there has to be listed here too.
		UIPanelManager pm = Panels("PanelManager_Title", gui, null, "Panel_Main", "Panel_Character", "Panel_World", "Panel_Level1",
			"Panel_Level2", "Panel_Arena", "Panel_Extras", "Panel_About", "Panel_Quit", "Panel_Scan", "Panel_Colossus",
			"Panel_ColossusUnlocked", "Panel_ColossusNotEnough", "Panel_Store");
		title.PanelManager_Title = pm;
		title.titleObject = Shape("Title", gui, new Vector3(0, 2, 0), Vector3.one);
		// The title graphic sits 2 units up and is given two clips, TitleIn and TitleOut.
		Anim(title.titleObject, Clip("TitleIn"), Clip("TitleOut"));
		title.BlurryBG = Shape("BlurryBG", gui, Vector3.zero, Vector3.one);
		title.AmbientParticle = Obj("AmbientParticle", gui).AddComponent<ParticleRenderer>();
		title.Colossus_Text = Text("Text_Colossus", Panel(pm, "Panel_Colossus"));
		title.ColossusUnlocked_Text = Text("Text_ColossusUnlocked", Panel(pm, "Panel_ColossusUnlocked"));
		title.Field_Code = Obj("Field_Code", Panel(pm, "Panel_Scan")).AddComponent<UITextField>();
		// The code field on the scan panel shows its text through Text_FieldText; the scanner
		// below is handed this same sprite text as its own Text_FieldText.
		title.Field_Code.spriteText = Text("Text_FieldText", title.Field_Code.gameObject);
		// The store (StoreGUI, filled by TitleStore); the extras' Facebook like goes to it.
		var storeGUI = Obj("StoreGUI", gui).AddComponent<StoreGUI>();
		// Labels in the saved language; the Russian copy of a label comes from the RU_SpriteText prefab.
		Resources.Registered["RU_SpriteText"] = Prefab(Text("RU_SpriteText", null).gameObject);
		Localized("Text_Play", Panel(pm, "Panel_Main"), "PLAY");
		Localized("Text_QuitSure", Panel(pm, "Panel_Quit"), "QUIT_SURE");
		Localized("Text_ScanInfo", Panel(pm, "Panel_Scan"), "SCAN_INFO");
		GameObject logo = Shape("Logo_RU", gui, new Vector3(0, 3, 0), Vector3.one);
		// The Russian logo is made 3 units up with its renderer switched off; LocalizeNonLatin is
		// given the logo_ru texture for it.
		logo.renderer.enabled = false;
		Add<LocalizeNonLatin>(logo, l => l.LocalzedTexture = Tex("logo_ru"));

		GameObject main = Panel(pm, "Panel_Main");
		Button("Button_Play", main, title, "Play");
		Button("Button_Extras", main, title, "ExtrasOn");
		Button("Button_Quit", main, title, "QuitPanel");
		// QuitButton is found by name on the main panel after the button is made, so this string
		// must stay equal to the name passed to Button just above.
		title.QuitButton = main.transform.Find("Button_Quit").gameObject;
		GameObject quit = Panel(pm, "Panel_Quit");
		Button("Button_QuitYes", quit, title, "QuitGame");
		Button("Button_QuitNo", quit, title, "Menu");
		GameObject extras = Panel(pm, "Panel_Extras");
		title.ExtrasController = Obj("ExtrasController", extras);
		// The Facebook button sits on the extras panel but is aimed at StoreGUI's FacebookLike,
		// while the extras' other buttons go to TitleScreen.
		Add<ExtrasController>(title.ExtrasController, x => x.FacebookButton = Button("Button_Facebook", extras, storeGUI, "FacebookLike").gameObject);
		Button("Button_About", extras, title, "About");
		Button("Button_ExtrasBack", extras, title, "ExtrasBack");
		Button("Button_AboutBack", Panel(pm, "Panel_About"), title, "AboutBack");

		// The hero list: six heroes in equal bands of the scroll list.
		GameObject chars = Panel(pm, "Panel_Character");
		title.CharactersControllerObj = Obj("CharactersController", chars);
		Add<CharactersController>(title.CharactersControllerObj, c =>
		{
			c.CharacterSlider = Obj("Scroll_Characters", chars).AddComponent<UIScrollList>();
			c.Indicators = new Renderer[6];
			// Indicator i stands at x = i, y = -3 with scale 0.2, so the six run from x 0 to 5;
			// the array is sized to the loop's count of six.
			for (int i = 0; i < 6; i++) c.Indicators[i] = Shape("Indicator_Character" + i, chars, new Vector3(i, -3, 0), Vector3.one * 0.2f).renderer;
			c.IndicatorImage = Texs(2);
		});
		Button("Button_Select", chars, title, "SelectCharacter");
		Button("Button_UseAKMT", chars, title, "UseAKMT");
		Button("Button_Scan", chars, title, "QRCodeLoad");
		// The toy code scanner stays active outside the scan panel, which holds its screen, feedback and buttons.
		GameObject scan = Panel(pm, "Panel_Scan");
		title.WebCamController = Obj("WebCamController", gui);
		Add<QRCodeController>(title.WebCamController, q =>
		{
			q.ScanScreen = Shape("ScanScreen", scan, Vector3.zero, new Vector3(4, 3, 1));
			q.EnterButton = Button("Button_EnterCode", scan, title, "EnterCode").gameObject;
			q.FeedBackBG = Shape("FeedBackBG", scan, Vector3.zero, new Vector3(4, 2, 1));
			q.Text_Title = Text("Text_ScanTitle", q.FeedBackBG);
			q.Text_Title_RU = Text("Text_ScanTitle_RU", q.FeedBackBG);
			q.Text_FieldText = title.Field_Code.spriteText;
			// The white-out shape is made without a parent and turned into a prefab; the scanner
			// keeps only its transform.
			q.ScreenWhiteOutFX = Prefab(Shape("ScreenWhiteOut", null, Vector3.zero, Vector3.one)).transform;
			q.VictorySound = Sound("VictorySound", scan).gameObject;
			// A second camera, GUICamera, 20 units back and untagged, is handed to the scanner as
			// a GameObject.
			q.GUICam = Cam("GUICamera", null, new Vector3(0, 0, -20), Vector3.zero).gameObject;
			// Icons in the order SetUpColossusIcons reads them: Stig, Gongo, Shara, Zira, Snubbs, Tiko.
			q.ColossusIcon = new GameObject[6];
			// Icon i sits at x = i, y = 2 at half scale; its index must follow the order in the
			// comment above.
			for (int i = 0; i < 6; i++) q.ColossusIcon[i] = Shape("Icon_Colossus" + i, scan, new Vector3(i, 2, 0), Vector3.one * 0.5f);
			// The Next button is a child of the feedback background rather than of the scan panel,
			// and calls QRNextButton.
			Button("Button_QRNext", q.FeedBackBG, title, "QRNextButton");
		});
		Button("Button_ScanExit", scan, title, "QRCodeExit");
		GameObject colossus = Panel(pm, "Panel_Colossus");
		Button("Button_ColossusYes", colossus, title, "ColossusYes");
		Button("Button_ColossusNo", colossus, title, "ColossusNo");
		Button("Button_ColossusBack", Panel(pm, "Panel_ColossusUnlocked"), title, "ColossusBack");
		// The unlocked and not-enough panels share one handler, ColossusBack, for their back
		// buttons.
		Button("Button_ColossusNotEnoughBack", Panel(pm, "Panel_ColossusNotEnough"), title, "ColossusBack");

		// Worlds: 1 and 2 open a level panel, the arena its own; a world saved as 0 stays disabled.
		GameObject worlds = Panel(pm, "Panel_World");
		Add<WorldsController>(Obj("WorldsController", worlds), w =>
		{
			w.WorldSlider = Obj("Scroll_Worlds", worlds).AddComponent<UIScrollList>();
			w.Indicators = new Renderer[4];
			for (int i = 0; i < 4; i++) w.Indicators[i] = Shape("Indicator_World" + i, worlds, new Vector3(i, -3, 0), Vector3.one * 0.2f).renderer;
			w.IndicatorImage = Texs(2);
		});
		string[] worldMethods = { "SelectWorld1", "SelectWorld2", "SelectWorldArena" };
		string[] worldKeys = { "1", "2", "Arena" };
		// worldMethods and worldKeys are read in step: i = 0 gives Button_World1 calling
		// SelectWorld1 with WorldNumber "1", and i = 2 gives Button_WorldArena calling
		// SelectWorldArena with "Arena", so WorldNumber holds text.
		for (int i = 0; i < 3; i++)
		{
			UIButton b = Button("Button_World" + worldKeys[i], worlds, title, worldMethods[i]);
			b.gameObject.AddComponent<HelperWorld>().WorldNumber = worldKeys[i];
		}
		// Each call builds ten level buttons in its world's panel and returns the LevelsController
		// object, kept on TitleScreen as LevelsController1 or LevelsController2.
		title.LevelsController1 = LevelPanel(Panel(pm, "Panel_Level1"), 1);
		title.LevelsController2 = LevelPanel(Panel(pm, "Panel_Level2"), 2);
		Button("Button_LevelsBack1", Panel(pm, "Panel_Level1"), title, "BringInWorld");
		// Both level panels' back buttons call BringInWorld.
		Button("Button_LevelsBack2", Panel(pm, "Panel_Level2"), title, "BringInWorld");
		TitleStore(title, pm);
		TitleServices(title, pm);
		// The iPhone's buttons go to the GameCenter service kept from the first title (a later title's copy removes itself).
		var gameCenter = GameObject.Find("GameCenter").GetComponent<GameCenterController>();
		title.AchievementsButton = Button("Button_Achievements", main, gameCenter, "GC_Achievements").gameObject;
		title.LeaderboardsButton = Button("Button_Leaderboards", main, gameCenter, "GC_Leaderboards").gameObject;
	}

	// The parts other files add to the title: the store and the services (TapJoy, GameCenter, Flurry, RunTime_Scripts).
	static partial void TitleStore(TitleScreen title, UIPanelManager panels);
	/// <summary>
	/// C# drops every call to a partial method that no part of Scenes gives a body, so without such
	/// bodies the title is built with no store or services.
	/// </summary>
	static partial void TitleServices(TitleScreen title, UIPanelManager panels);
	/// <summary>
	/// Makes a sprite text under parent and gives it a LocalizeSpriteText whose TextField is the
	/// key, e.g. PLAY for Text_Play.
	/// </summary>
	static void Localized(string name, GameObject parent, string key) => Add<LocalizeSpriteText>(Text(name, parent).gameObject, l => l.TextField = key);

	// A world's level panel: a scroll list of level buttons, each with its stars, reaching TitleScreen.SelectLevel.
	static GameObject LevelPanel(GameObject panel, int world)
	{
		// The controller object is a child of the panel and also parents the ten level holders
		// made below.
		GameObject levels = Obj("LevelsController" + world, panel);
		Add<LevelsController>(levels, l =>
		{
			l.LevelSlider = Obj("Scroll_Levels" + world, panel).AddComponent<UIScrollList>();
			l.Indicators = new[] { Shape("Indicator_Levels" + world + "a", panel, Vector3.zero, Vector3.one).renderer, Shape("Indicator_Levels" + world + "b", panel, Vector3.zero, Vector3.one).renderer };
			l.IndicatorImage = Texs(2);
			// The controller is pointed back at its own object, the one that holds the level
			// holders.
			l.LevelPanel = levels;
		});
		// Levels run 1 to 10; holder n stands at x = n, and every name joins world and level, so
		// world 2, level 7 gives Level2-7, Button_Level2-7, Star1_2-7 and so on.
		for (int n = 1; n <= 10; n++)
		{
			GameObject holder = Obj("Level" + world + "-" + n, levels, new Vector3(n, 0, 0));
			var helper = holder.AddComponent<HelperLevel>();
			// Each level button is aimed at its own HelperLevel's LoadLevel, and that HelperLevel
			// keeps the button, level, world, label, background and three stars made here.
			helper.Button = Button("Button_Level" + world + "-" + n, holder, helper, "LoadLevel");
			helper.LevelNumber = n; helper.WorldNumber = world;
			helper.ProfileName = Text("Text_Level" + world + "-" + n, holder);
			helper.BackGround = Shape("Background" + world + "-" + n, holder, Vector3.zero, Vector3.one);
			helper.Star1 = Shape("Star1_" + world + "-" + n, holder, Vector3.zero, Vector3.one * 0.2f);
			helper.Star2 = Shape("Star2_" + world + "-" + n, holder, Vector3.zero, Vector3.one * 0.2f);
			helper.Star3 = Shape("Star3_" + world + "-" + n, holder, Vector3.zero, Vector3.one * 0.2f);
		}
		return levels;
	}
}
