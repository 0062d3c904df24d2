/*
 * Runs the title scene's menu flow. On start it seeds default save data on first run, removes
 * platform-specific buttons and reopens the panel named by GameGUI.SubMenu: the main menu, a
 * world's level list or character select. Public handlers then swap panels through
 * PanelManager_Title, pair each move away from or back to the main panel with the TitleOut or
 * TitleIn animation, and pass work to other controllers with SendMessage. Progress lives in
 * PlayerPrefs, while the chosen world and the level name built from it sit in static fields, so
 * they outlast a scene change. Picking a level stores its name and loads the LoadingScreen scene.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class TitleScreen : MonoBehaviour
{
    /// <summary>
    /// Level scene name built by SelectLevel, such as "Level_1-2". It is static, so its value
    /// survives Application.LoadLevel, unlike this component. It stays empty until a level is
    /// picked.
    /// </summary>
    public static string LevelToLoad = string.Empty;
    /// <summary>
    /// Panel switcher. The panel changes in this class go through its BringIn, plus one Dismiss in
    /// StoreOn.
    /// </summary>
    public UIPanelManager PanelManager_Title;
    public GameObject ExtrasController;
    public GameObject CharactersControllerObj;
    public GameObject LevelsController1;
    public GameObject LevelsController2;
    /// <summary>
    /// Receives the ResetScanScreen, StartWebCam, ExitWebCam and ManualCodeEntry messages from the
    /// scan handlers below.
    /// </summary>
    public GameObject WebCamController;
    public GameObject titleObject;
    public UITextField Field_Code;
    public GameObject QuitButton;
    public GameObject AchievementsButton;
    public GameObject LeaderboardsButton;
    /// <summary>
    /// Blurred backdrop. It is turned on with character select and the level lists, and off with
    /// the main menu and the scan panel.
    /// </summary>
    public GameObject BlurryBG;
    public ParticleRenderer AmbientParticle;
    /// <summary>
    /// Copy of GameGUI.SubMenu taken in Start and read only there, to pick the first panel.
    /// </summary>
    private string SubMenu;

    public static string StoreURL = "http://store.example/";
    public SpriteText Colossus_Text;
    public SpriteText ColossusUnlocked_Text;
    private Vector3 titleStartPos;
    private Vector3 titleEndPos;
    /// <summary>
    /// Found by name in Start, but TapJoyOfferWall looks it up again before use.
    /// </summary>
    private GameObject Tapjoy;
    private GameObject GameCenter;
    /// <summary>
    /// World whose level list was last opened (1 or 2), set by SelectWorld1 and SelectWorld2 and
    /// read by SelectLevel. It is static, so it keeps its value across scene loads, and it stays 0
    /// until one of those runs.
    /// </summary>
    [System.NonSerialized]
    public static int WorldNumber;
    [System.NonSerialized]
    public static int profileNumber;
    [System.NonSerialized]
    public static bool FPS;

    public void Start()
    {
        // Caps rendering at 60 frames per second where the platform honours targetFrameRate.
        Application.targetFrameRate = 60;
        GameCenter = GameObject.Find("GameCenter");
        // Seeding has to come before the PlayerPrefs reads further down, such as the WorldSelected
        // check in the "Levels" branch.
        InitializePlayerInfo();
        Tapjoy = GameObject.Find("TapJoy");
        // Resets a shared static flag each time the title scene starts.
        GameGUI.PowerUpAvailable = false;
        // Destroy removes the whole button object from the scene rather than hiding it.
        if (Application.platform == RuntimePlatform.IPhonePlayer) Destroy(QuitButton);

        if (Application.platform == RuntimePlatform.Android)
        {
            Destroy(AchievementsButton);
            Destroy(LeaderboardsButton);
        }

        // A null SubMenu means the main menu, and "Levels" and "Characters" reopen those panels.
        // Any other value brings in no panel at all.
        SubMenu = GameGUI.SubMenu;
        BlurryBG.SetActiveRecursively(false);

        if (SubMenu == null)
        {
            // Invoke with zero delay schedules the panel change instead of running it inside
            // Start.
            Invoke("Menu", 0);
        }

        if (SubMenu == "Levels")
        {
            // WorldSelected is written by SelectWorld1 and SelectWorld2 and seeded as 1. A stored
            // value other than 1 or 2 opens no level panel, but the backdrop below is still turned
            // on.
            if (PlayerPrefs.GetInt("WorldSelected") == 1) Invoke("SelectWorld1", 0);
            if (PlayerPrefs.GetInt("WorldSelected") == 2) Invoke("SelectWorld2", 0);
            BlurryBG.SetActiveRecursively(true);
        }

        if (SubMenu == "Characters")
        {
            Invoke("Play", 0);
            BlurryBG.SetActiveRecursively(true);
        }

        // Registers this component with Messenger under the "gameplay" name.
        Messenger.use.Listen("gameplay", this);
    }

    public void Update()
    {
        // On Android the screen follows the device between the two landscape orientations.
        // Portrait and face-up or face-down readings leave it as it is.
        if (Application.platform == RuntimePlatform.Android)
        {
            // Assigns only when the orientations differ, so a screen that already matches is not
            // set again every frame.
            if (Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight)
            {
                Screen.orientation = ScreenOrientation.LandscapeRight;
            }

            if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
        }
    }

    public void InitializePlayerInfo()
    {
        // "Level_1-1" works as the first-run marker. It is written inside this block, so the
        // defaults are seeded only while the key is absent. Keys added to this block later will
        // not reach saves that already have the marker, and a save missing only the marker gets
        // every value below overwritten.
        if (!PlayerPrefs.HasKey("Level_1-1"))
        {
            PlayerPrefs.SetFloat("MusicVolume", 1f);
            PlayerPrefs.SetFloat("SoundVolume", 1f);
            PlayerPrefs.SetInt("Akodomite", 0);
            PlayerPrefs.SetInt("Coins", 0);
            PlayerPrefs.SetInt("Points", 0);
            PlayerPrefs.SetInt("Saves", 0);
            PlayerPrefs.SetInt("Akodomite_MinRandom", 1);
            PlayerPrefs.SetInt("Akodomite_MaxRandom", 2);
            PlayerPrefs.SetInt("Coins_MinRandom", 4);
            PlayerPrefs.SetInt("Coins_MaxRandom", 16);
            PlayerPrefs.SetInt("Health_MinRandom", 10);
            PlayerPrefs.SetInt("Health_MaxRandom", 25);
            // World 1 is preselected, so a first "Levels" return in Start opens world 1's level
            // list.
            PlayerPrefs.SetInt("WorldSelected", 1);
            PlayerPrefs.SetInt("World1", 1);
            PlayerPrefs.SetInt("World2", 1);
            PlayerPrefs.SetInt("World3", 0);
            PlayerPrefs.SetInt("WorldArena", 0);
            PlayerPrefs.SetInt("Level_1-1", 1);
            PlayerPrefs.SetInt("Level_1-1 Star1", 0);
            PlayerPrefs.SetInt("Level_1-1 Star2", 0);
            PlayerPrefs.SetInt("Level_1-1 Star3", 0);
            PlayerPrefs.SetInt("Level_1-1 Total", 4700);
            // Each of the six playable characters gets an identical starting block under its own
            // name prefix. Their Colossus flags start at 0, and ColossusYes sets them to 1.
            PlayerPrefs.SetInt("SharaLevel", 1);
            PlayerPrefs.SetInt("SharaHealth", 100);
            PlayerPrefs.SetInt("SharaAttack", 90);
            PlayerPrefs.SetInt("SharaDodge", 12);
            PlayerPrefs.SetInt("SharaColossus", 0);
            PlayerPrefs.SetInt("SharaVarDamage", 3);
            PlayerPrefs.SetFloat("SharaAttackRate", 3);
            PlayerPrefs.SetFloat("SharaAttackRateRange", 1);
            PlayerPrefs.SetFloat("SharaColossusCharge", 0.001f);
            PlayerPrefs.SetFloat("SharaSpecialCharge", 0.002f);
            PlayerPrefs.SetFloat("SharaColossusDuration", 10);
            PlayerPrefs.SetInt("SharaProjectileDamage", 10);
            PlayerPrefs.SetInt("SharaMeleeDamage", 15);
            PlayerPrefs.SetInt("SharaSpecialDamage", 12);
            PlayerPrefs.SetInt("SharaSpecialRange", 8);
            PlayerPrefs.SetInt("SharaColossusDamage", 20);
            PlayerPrefs.SetInt("SharaColossusSpecialDamage", 23);
            PlayerPrefs.SetFloat("SharaCurrentXP", 0);
            PlayerPrefs.SetInt("SharaMaxXP", 100);
            PlayerPrefs.SetInt("SharaMaxHitPoints", 100);
            PlayerPrefs.SetFloat("SharaCleanliness", 1f);
            PlayerPrefs.SetFloat("SharaHunger", 1f);
            PlayerPrefs.SetFloat("SharaCurrentHitPoints", 100f);
            PlayerPrefs.SetInt("SnubbsLevel", 1);
            PlayerPrefs.SetInt("SnubbsHealth", 100);
            PlayerPrefs.SetInt("SnubbsAttack", 90);
            PlayerPrefs.SetInt("SnubbsDodge", 12);
            PlayerPrefs.SetInt("SnubbsColossus", 0);
            PlayerPrefs.SetInt("SnubbsVarDamage", 3);
            PlayerPrefs.SetFloat("SnubbsAttackRate", 3);
            PlayerPrefs.SetFloat("SnubbsAttackRateRange", 1);
            PlayerPrefs.SetFloat("SnubbsColossusCharge", 0.001f);
            PlayerPrefs.SetFloat("SnubbsSpecialCharge", 0.002f);
            PlayerPrefs.SetFloat("SnubbsColossusDuration", 10);
            PlayerPrefs.SetInt("SnubbsProjectileDamage", 10);
            PlayerPrefs.SetInt("SnubbsMeleeDamage", 15);
            PlayerPrefs.SetInt("SnubbsSpecialDamage", 12);
            PlayerPrefs.SetInt("SnubbsSpecialRange", 8);
            PlayerPrefs.SetInt("SnubbsColossusDamage", 20);
            PlayerPrefs.SetInt("SnubbsColossusSpecialDamage", 23);
            PlayerPrefs.SetFloat("SnubbsCurrentXP", 0);
            PlayerPrefs.SetInt("SnubbsMaxXP", 100);
            PlayerPrefs.SetInt("SnubbsMaxHitPoints", 100);
            PlayerPrefs.SetFloat("SnubbsCleanliness", 1f);
            PlayerPrefs.SetFloat("SnubbsHunger", 1f);
            PlayerPrefs.SetFloat("SnubbsCurrentHitPoints", 100f);
            PlayerPrefs.SetInt("StigLevel", 1);
            PlayerPrefs.SetInt("StigHealth", 100);
            PlayerPrefs.SetInt("StigAttack", 90);
            PlayerPrefs.SetInt("StigDodge", 12);
            PlayerPrefs.SetInt("StigColossus", 0);
            PlayerPrefs.SetInt("StigVarDamage", 3);
            PlayerPrefs.SetFloat("StigAttackRate", 3);
            PlayerPrefs.SetFloat("StigAttackRateRange", 1);
            PlayerPrefs.SetFloat("StigColossusCharge", 0.001f);
            PlayerPrefs.SetFloat("StigSpecialCharge", 0.002f);
            PlayerPrefs.SetFloat("StigColossusDuration", 10);
            PlayerPrefs.SetInt("StigProjectileDamage", 10);
            PlayerPrefs.SetInt("StigMeleeDamage", 15);
            PlayerPrefs.SetInt("StigSpecialDamage", 12);
            PlayerPrefs.SetInt("StigSpecialRange", 8);
            PlayerPrefs.SetInt("StigColossusDamage", 20);
            PlayerPrefs.SetInt("StigColossusSpecialDamage", 23);
            PlayerPrefs.SetFloat("StigCurrentXP", 0);
            PlayerPrefs.SetInt("StigMaxXP", 100);
            PlayerPrefs.SetInt("StigMaxHitPoints", 100);
            PlayerPrefs.SetFloat("StigCleanliness", 1f);
            PlayerPrefs.SetFloat("StigHunger", 1f);
            PlayerPrefs.SetFloat("StigCurrentHitPoints", 100f);
            PlayerPrefs.SetInt("GongoLevel", 1);
            PlayerPrefs.SetInt("GongoHealth", 100);
            PlayerPrefs.SetInt("GongoAttack", 90);
            PlayerPrefs.SetInt("GongoDodge", 12);
            PlayerPrefs.SetInt("GongoColossus", 0);
            PlayerPrefs.SetInt("GongoVarDamage", 3);
            PlayerPrefs.SetFloat("GongoAttackRate", 3);
            PlayerPrefs.SetFloat("GongoAttackRateRange", 1);
            PlayerPrefs.SetFloat("GongoColossusCharge", 0.001f);
            PlayerPrefs.SetFloat("GongoSpecialCharge", 0.002f);
            PlayerPrefs.SetFloat("GongoColossusDuration", 10);
            PlayerPrefs.SetInt("GongoProjectileDamage", 10);
            PlayerPrefs.SetInt("GongoMeleeDamage", 15);
            PlayerPrefs.SetInt("GongoSpecialDamage", 12);
            PlayerPrefs.SetInt("GongoSpecialRange", 8);
            PlayerPrefs.SetInt("GongoColossusDamage", 20);
            PlayerPrefs.SetInt("GongoColossusSpecialDamage", 23);
            PlayerPrefs.SetFloat("GongoCurrentXP", 0);
            PlayerPrefs.SetInt("GongoMaxXP", 100);
            PlayerPrefs.SetInt("GongoMaxHitPoints", 100);
            PlayerPrefs.SetFloat("GongoCleanliness", 1f);
            PlayerPrefs.SetFloat("GongoHunger", 1f);
            PlayerPrefs.SetFloat("GongoCurrentHitPoints", 100f);
            PlayerPrefs.SetInt("TikoLevel", 1);
            PlayerPrefs.SetInt("TikoHealth", 100);
            PlayerPrefs.SetInt("TikoAttack", 90);
            PlayerPrefs.SetInt("TikoDodge", 12);
            PlayerPrefs.SetInt("TikoColossus", 0);
            PlayerPrefs.SetInt("TikoVarDamage", 3);
            PlayerPrefs.SetFloat("TikoAttackRate", 3);
            PlayerPrefs.SetFloat("TikoAttackRateRange", 1);
            PlayerPrefs.SetFloat("TikoColossusCharge", 0.001f);
            PlayerPrefs.SetFloat("TikoSpecialCharge", 0.002f);
            PlayerPrefs.SetFloat("TikoColossusDuration", 10);
            PlayerPrefs.SetInt("TikoProjectileDamage", 10);
            PlayerPrefs.SetInt("TikoMeleeDamage", 15);
            PlayerPrefs.SetInt("TikoSpecialDamage", 12);
            PlayerPrefs.SetInt("TikoSpecialRange", 8);
            PlayerPrefs.SetInt("TikoColossusDamage", 20);
            PlayerPrefs.SetInt("TikoColossusSpecialDamage", 23);
            PlayerPrefs.SetFloat("TikoCurrentXP", 0);
            PlayerPrefs.SetInt("TikoMaxXP", 100);
            PlayerPrefs.SetInt("TikoMaxHitPoints", 100);
            PlayerPrefs.SetFloat("TikoCleanliness", 1f);
            PlayerPrefs.SetFloat("TikoHunger", 1f);
            PlayerPrefs.SetFloat("TikoCurrentHitPoints", 100f);
            PlayerPrefs.SetInt("ZiraLevel", 1);
            PlayerPrefs.SetInt("ZiraHealth", 100);
            PlayerPrefs.SetInt("ZiraAttack", 90);
            PlayerPrefs.SetInt("ZiraDodge", 12);
            PlayerPrefs.SetInt("ZiraColossus", 0);
            PlayerPrefs.SetInt("ZiraVarDamage", 3);
            PlayerPrefs.SetFloat("ZiraAttackRate", 3);
            PlayerPrefs.SetFloat("ZiraAttackRateRange", 1);
            PlayerPrefs.SetFloat("ZiraColossusCharge", 0.001f);
            PlayerPrefs.SetFloat("ZiraSpecialCharge", 0.002f);
            PlayerPrefs.SetFloat("ZiraColossusDuration", 10);
            PlayerPrefs.SetInt("ZiraProjectileDamage", 10);
            PlayerPrefs.SetInt("ZiraMeleeDamage", 15);
            PlayerPrefs.SetInt("ZiraSpecialDamage", 12);
            PlayerPrefs.SetInt("ZiraSpecialRange", 8);
            PlayerPrefs.SetInt("ZiraColossusDamage", 20);
            PlayerPrefs.SetInt("ZiraColossusSpecialDamage", 23);
            PlayerPrefs.SetFloat("ZiraCurrentXP", 0);
            PlayerPrefs.SetInt("ZiraMaxXP", 100);
            PlayerPrefs.SetInt("ZiraMaxHitPoints", 100);
            PlayerPrefs.SetFloat("ZiraCleanliness", 1f);
            PlayerPrefs.SetFloat("ZiraHunger", 1f);
            PlayerPrefs.SetFloat("ZiraCurrentHitPoints", 100f);
            // Four enemy types follow, again with identical values under their own prefixes.
            PlayerPrefs.SetInt("GoblinHealth", 35);
            PlayerPrefs.SetInt("GoblinAttack", 60);
            PlayerPrefs.SetInt("GoblinDodge", 14);
            PlayerPrefs.SetInt("GoblinArmor", 10);
            PlayerPrefs.SetInt("GoblinDamage", 14);
            PlayerPrefs.SetInt("GoblinVarDamage", 5);
            PlayerPrefs.SetFloat("GoblinAttackRate", 3);
            PlayerPrefs.SetFloat("GoblinAttackRateRange", 1);
            PlayerPrefs.SetInt("GoblinLoot1", 50);
            PlayerPrefs.SetInt("GoblinLoot2", 70);
            PlayerPrefs.SetInt("GoblinLoot3", 95);
            PlayerPrefs.SetInt("GoblinXPAmount", 200);
            PlayerPrefs.SetInt("GoblinPointAmount", 300);
            PlayerPrefs.SetInt("OrcHealth", 35);
            PlayerPrefs.SetInt("OrcAttack", 60);
            PlayerPrefs.SetInt("OrcDodge", 14);
            PlayerPrefs.SetInt("OrcArmor", 10);
            PlayerPrefs.SetInt("OrcDamage", 14);
            PlayerPrefs.SetInt("OrcVarDamage", 5);
            PlayerPrefs.SetFloat("OrcAttackRate", 3);
            PlayerPrefs.SetFloat("OrcAttackRateRange", 1);
            PlayerPrefs.SetInt("OrcLoot1", 50);
            PlayerPrefs.SetInt("OrcLoot2", 70);
            PlayerPrefs.SetInt("OrcLoot3", 95);
            PlayerPrefs.SetInt("OrcXPAmount", 200);
            PlayerPrefs.SetInt("OrcPointAmount", 300);
            PlayerPrefs.SetInt("FaerieHealth", 35);
            PlayerPrefs.SetInt("FaerieAttack", 60);
            PlayerPrefs.SetInt("FaerieDodge", 14);
            PlayerPrefs.SetInt("FaerieArmor", 10);
            PlayerPrefs.SetInt("FaerieDamage", 14);
            PlayerPrefs.SetInt("FaerieVarDamage", 5);
            PlayerPrefs.SetFloat("FaerieAttackRate", 3);
            PlayerPrefs.SetFloat("FaerieAttackRateRange", 1);
            PlayerPrefs.SetInt("FaerieLoot1", 50);
            PlayerPrefs.SetInt("FaerieLoot2", 70);
            PlayerPrefs.SetInt("FaerieLoot3", 95);
            PlayerPrefs.SetInt("FaerieXPAmount", 200);
            PlayerPrefs.SetInt("FaeriePointAmount", 300);
            PlayerPrefs.SetInt("PlantHealth", 35);
            PlayerPrefs.SetInt("PlantAttack", 60);
            PlayerPrefs.SetInt("PlantDodge", 14);
            PlayerPrefs.SetInt("PlantArmor", 10);
            PlayerPrefs.SetInt("PlantDamage", 14);
            PlayerPrefs.SetInt("PlantVarDamage", 5);
            PlayerPrefs.SetFloat("PlantAttackRate", 3);
            PlayerPrefs.SetFloat("PlantAttackRateRange", 1);
            PlayerPrefs.SetInt("PlantLoot1", 50);
            PlayerPrefs.SetInt("PlantLoot2", 70);
            PlayerPrefs.SetInt("PlantLoot3", 95);
            PlayerPrefs.SetInt("PlantXPAmount", 200);
            PlayerPrefs.SetInt("PlantPointAmount", 300);
        }

        // Runs on every call, whether or not seeding happened, so the title scene always starts at
        // a time scale of 1.
        Time.timeScale = 1f;
    }

    public void Menu()
    {
        // Plays the title entry animation and hides the backdrop before the main panel comes in.
        TitleIn();
        PanelManager_Title.BringIn("Panel_Main");
    }

    public void TitleIn()
    {
        // Plays through the Animation component on titleObject, so "TitleIn" and "TitleOut" must
        // be clip names on it.
        titleObject.animation.Play("TitleIn");
        BlurryBG.SetActiveRecursively(false);
    }

    public void TitleOut()
    {
        titleObject.animation.Play("TitleOut");
    }

    public void QuitGame()
    {
        print("QUIT GAME");
        Application.Quit();
    }

    public void ExtrasOn()
    {
        // Leaving the main panel hides the title, and ExtrasBack reverses this.
        TitleOut();
        PanelManager_Title.BringIn("Panel_Extras");
        // Sets up the extras buttons every time the panel is shown. AboutBack sends the same
        // message when it returns here.
        ExtrasController.SendMessage("SetUpButtons");
    }

    public void ExtrasBack()
    {
        PanelManager_Title.BringIn("Panel_Main");
        TitleIn();
    }

    public void TapJoyOfferWall()
    {
        // Finds the object by name at call time rather than using the reference taken in Start.
        Tapjoy = GameObject.Find("TapJoy");
        print("--Tapjoy Offerwall---");
        Tapjoy.SendMessage("TapjoyShowOfferWall");
    }

    public void QRCodeLoad()
    {
        TitleOut();
        // The ambient particles are off while the scan panel is up, and QRCodeExit turns them back
        // on. The scan screen is reset before the camera starts.
        AmbientParticle.enabled = false;
        PanelManager_Title.BringIn("Panel_Scan");
        WebCamController.SendMessage("ResetScanScreen");
        WebCamController.SendMessage("StartWebCam");
        BlurryBG.SetActiveRecursively(false);
    }

    public void QRCodeExit()
    {
        // Leaving the scanner always returns to character select with the backdrop restored,
        // whichever panel opened it.
        PanelManager_Title.BringIn("Panel_Character");
        AmbientParticle.enabled = true;
        WebCamController.SendMessage("ExitWebCam");
        BlurryBG.SetActiveRecursively(true);
    }

    public void StoreOn()
    {
        TitleOut();
        // Dismisses the current panel without bringing in another, so this manager shows no panel
        // until a later BringIn.
        PanelManager_Title.Dismiss();
    }

    public void Play()
    {
        // Also reached from Start when SubMenu is "Characters".
        TitleOut();
        PanelManager_Title.BringIn("Panel_Character");
        BlurryBG.SetActiveRecursively(true);
    }

    public void SelectCharacter()
    {
        CharactersControllerObj.SendMessage("CharacterSelected");
        // The world panel comes in one second after the selection message. Each call schedules its
        // own BringInWorld.
        Invoke("BringInWorld", 1f);
    }

    public void BringInWorld()
    {
        PanelManager_Title.BringIn("Panel_World");
    }

    public void About()
    {
        PanelManager_Title.BringIn("Panel_About");
    }

    public void AboutBack()
    {
        // Returns to extras rather than the main panel, so the title animation stays out.
        PanelManager_Title.BringIn("Panel_Extras");
        ExtrasController.SendMessage("SetUpButtons");
    }

    public void SelectWorld1()
    {
        PanelManager_Title.BringIn("Panel_Level1");
        // Asks world 1's level controller to refresh its buttons each time the panel opens.
        LevelsController1.SendMessage("UpdateButtons");
        WorldNumber = 1;
        // Saved so that Start can reopen this world's level list when the scene is re-entered with
        // SubMenu "Levels".
        PlayerPrefs.SetInt("WorldSelected", 1);
    }

    public void SelectWorld2()
    {
        PanelManager_Title.BringIn("Panel_Level2");
        LevelsController2.SendMessage("UpdateButtons");
        WorldNumber = 2;
        PlayerPrefs.SetInt("WorldSelected", 2);
    }

    public void SelectWorldArena()
    {
        // Sets neither WorldNumber nor WorldSelected, unlike the two numbered worlds.
        PanelManager_Title.BringIn("Panel_Arena");
    }

    public void SelectLevel(int LevelNumber)
    {
        // Joins the world and level numbers into a scene name. For example, world 2 and level 3
        // give "Level_2-3".
        LevelToLoad = "Level_" + WorldNumber + "-" + LevelNumber;
        print("--- Load Level: " + LevelToLoad);
        // Loads the LoadingScreen scene, and the target name is left in the static LevelToLoad.
        Application.LoadLevel("LoadingScreen");
    }

    public void QuitPanel()
    {
        TitleOut();
        // Hides the title before showing the quit panel. QuitGame then calls Application.Quit.
        PanelManager_Title.BringIn("Panel_Quit");
    }

    public void EnterCode()
    {
        // Only logs the typed code. The web cam controller gets a message with no arguments.
        print(Field_Code.Text);
        WebCamController.SendMessage("ManualCodeEntry");
    }

    public void QRNextButton()
    {
        // Resets the scan screen for another code without sending ExitWebCam.
        WebCamController.SendMessage("ResetScanScreen");
    }

    public void UseAKMT()
    {
        // Shows the confirmation panel, then labels it with the selected character's name.
        // CharactersController.selection values 0 to 5 map, in order, to the six characters seeded
        // in InitializePlayerInfo, and any other value leaves the label as it was.
        PanelManager_Title.BringIn("Panel_Colossus");

        if (CharactersController.selection == 0)
        {
            Colossus_Text.Text = "SHARA";
        }

        if (CharactersController.selection == 1)
        {
            Colossus_Text.Text = "SNUBBS";
        }

        if (CharactersController.selection == 2)
        {
            Colossus_Text.Text = "STIG";
        }

        if (CharactersController.selection == 3)
        {
            Colossus_Text.Text = "GONGO";
        }

        if (CharactersController.selection == 4)
        {
            Colossus_Text.Text = "TIKO";
        }

        if (CharactersController.selection == 5)
        {
            Colossus_Text.Text = "ZIRA";
        }
    }

    public void ColossusYes()
    {
        // The unlock needs an Akodomite total of at least 1000. Below that, only the not-enough
        // panel is shown and no key is written.
        if (PlayerPrefs.GetInt("Akodomite") >= 1000)
        {
            PanelManager_Title.BringIn("Panel_ColossusUnlocked");

            // Uses the same selection-to-name mapping as UseAKMT. The matching "<Name>Colossus"
            // key goes from its seeded 0 to 1.
            if (CharactersController.selection == 0)
            {
                ColossusUnlocked_Text.Text = "SHARA";
                print("Shara Unlocked");
                PlayerPrefs.SetInt("SharaColossus", 1);
            }

            if (CharactersController.selection == 1)
            {
                ColossusUnlocked_Text.Text = "SNUBBS";
                print("Snubbs Unlocked");
                PlayerPrefs.SetInt("SnubbsColossus", 1);
            }

            if (CharactersController.selection == 2)
            {
                ColossusUnlocked_Text.Text = "STIG";
                print("Stig Unlocked");
                PlayerPrefs.SetInt("StigColossus", 1);
            }

            if (CharactersController.selection == 3)
            {
                ColossusUnlocked_Text.Text = "GONGO";
                print("Gongo Unlocked");
                PlayerPrefs.SetInt("GongoColossus", 1);
            }

            if (CharactersController.selection == 4)
            {
                ColossusUnlocked_Text.Text = "TIKO";
                print("Tiko Unlocked");
                PlayerPrefs.SetInt("TikoColossus", 1);
            }

            if (CharactersController.selection == 5)
            {
                ColossusUnlocked_Text.Text = "ZIRA";
                print("Zira Unlocked");
                PlayerPrefs.SetInt("ZiraColossus", 1);
            }
        }
        else
        {
            PanelManager_Title.BringIn("Panel_ColossusNotEnough");
        }
    }

    public void ColossusNo()
    {
        // Both declining and going back return to character select.
        PanelManager_Title.BringIn("Panel_Character");
    }

    public void ColossusBack()
    {
        PanelManager_Title.BringIn("Panel_Character");
    }

    /// <summary>
    /// Adds msg.awardAmount to the PlayerPrefs total chosen by msg.awardType. For example, Coins at
    /// 40 with an award of 12 becomes 52. Award types that match no case are ignored.
    /// </summary>
    public void _Award(MessageAward msg)
    {
        int total;

        switch (msg.awardType)
        {
            // Type 1 adds to Points and type 4 adds to Saves, while the Coin and Akodomite cases
            // use the Award constants.
            case 1:
                // Each case reads the total, adds the amount and writes it back, so a negative
                // awardAmount lowers the stored total.
                total = PlayerPrefs.GetInt("Points");
                total += msg.awardAmount;
                PlayerPrefs.SetInt("Points", total);
                break;
            case Award.Coin:
                total = PlayerPrefs.GetInt("Coins");
                total += msg.awardAmount;
                PlayerPrefs.SetInt("Coins", total);
                break;
            case Award.Akodomite:
                total = PlayerPrefs.GetInt("Akodomite");
                total += msg.awardAmount;
                PlayerPrefs.SetInt("Akodomite", total);
                break;
            case 4:
                total = PlayerPrefs.GetInt("Saves");
                total += msg.awardAmount;
                PlayerPrefs.SetInt("Saves", total);
                break;
        }
    }
}
