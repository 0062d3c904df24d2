/*
 * Runs the in-level interface of a pet-adventure scene. On load it reads saved currency, level and
 * score values from PlayerPrefs into HUD text, shows a start panel, and after two seconds switches
 * to the adventure HUD. It swaps panels through four UIPanelManager instances in response to
 * button calls and to handler methods that take Message objects; Start registers this object with
 * Messenger. GateIn and GateOut move between the gameplay cameras and an AR camera. Static flags
 * (UpdateSlidersOn, ARMode, PetMode, PowerUpAvailable) are shared with other classes and decide
 * whether FixedUpdate charges sliders or refocuses the AR camera. Finishing a level stores best
 * time and score, unlocks the next level, then animates three star sliders before showing feedback
 * and buttons.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameGUI : MonoBehaviour {
	
	public UIPanelManager PanelManager_Game;
	public UIPanelManager PanelManager_HUD;
	public UIPanelManager PanelManager_Activity;
	public UIPanelManager PanelManager_Store;
	
	public GameObject StartGUI;
	public GameObject StoreGUI;
	public GameObject ExtrasController;
	
	public UISlider PlayerHealth;
	public UISlider PlayerXP;
	
	public SpriteText EnemyNameText;
	public SpriteText EnemyLevelText;
	public UISlider EnemyHealth;
	
	public GameObject ButtonColossus;
	public UISlider SliderColossus;
	public GameObject ButtonSpecial;
	public UISlider SliderSpecial;
	
	/// <summary>
	/// Start sets this to true, and death or level finish sets it to false. It is static, so it
	/// keeps its value across scene loads until the next Start resets it.
	/// </summary>
	public static bool PowerUpAvailable = true;
	
	public SpriteText AwardText;
	public SpriteText AwardStat;
	public SpriteText AwardCurrency;
	public SpriteText Text_DodgeMod;
	public SpriteText Text_AttackMod;
	public SpriteText Text_DamageMod;
	
	public GameObject AR_System;
	public GameObject AR_Cam;
	public Transform AR_CamTarget;
	public Transform AR_ImageTarget;
	
	private GameObject MainCam;
	private GameObject GameplayCam;
	private GameObject GUICam;
	private GameObject Player;
	private GameObject GameDirector;
	private GameObject Tapjoy;
	private GameObject GameCenter;
	public GameObject AchievementsButton;
	public GameObject LeaderboardsButton;
	public GameObject AchievementsButtonFinish;
	public GameObject LeaderboardsButtonFinish;
	
	/// <summary>
	/// True between GateIn and GateOut. While it is true, UpdateSliders returns early and
	/// FixedUpdate runs AutoFocus. Resume and award paths use it to choose between Panel_AR and
	/// Panel_Adventure.
	/// </summary>
	public static bool ARMode = false;
	/// <summary>
	/// Set to "Levels" or "Characters" just before loading LoadingScreen. It is static, so the
	/// value is still there when the next scene starts.
	/// </summary>
	public static string SubMenu;
	/// <summary>
	/// Master switch for UpdateSliders. Begin, GateOut, ResumeGame and LoadOutResume turn it on.
	/// Pause, load-out, death, finish, GateIn, ARInfo and StoreOnFromAdventure turn it off.
	/// </summary>
	public static bool UpdateSlidersOn;
	
	public SpriteText Text_LoadOutName;
	public GameObject Text_LoadOutLevelUp;
	public HelperPref Pref_LoadOutLevel;
	public HelperPref Pref_LoadOutHealth;
	public HelperPref Pref_LoadOutAttack;
	public HelperPref Pref_LoadOutDodge;
	
	public SpriteText AkodomiteText;
	public SpriteText CoinText;
	public SpriteText LevelText;
	public SpriteText PointsText;
	
	public GameObject VictorySound;
	public GameObject LevelUpSound;
	
	public SpriteText Text_StartLevelName;
	public SpriteText Text_FinishLevelName;
	public GameObject WhiteOut;
	public Transform CharacterPos;
	public GameObject RuinsImage;
	public UISlider Slider_Star1;
	public UISlider Slider_Star2;
	public UISlider Slider_Star3;
	public SpriteText Text_FinishFeedback;
	public GameObject Button_FinishPlay;
	public GameObject Button_FinishStore;
	public GameObject Time_Container;
	public GameObject Score_Container;
	public SpriteText Text_Time;
	public SpriteText Text_TimeBest;
	public SpriteText Text_Score;
	public SpriteText Text_ScoreBest;
	
	public Transform LevelUpFX;
	public Transform CharacterPosDeath;
	public Transform CharacterPosLoadOut;
	
	public SpriteText Text_DeathLevelName;
	
	public Transform ScreenDamageFX;
	public Transform ScreenWhiteOutFX;
	public Transform SolidWhiteOutFX;
	
	/// <summary>
	/// Holds "Brush", "Training" or "Food" from the matching store entry method. The matching Off
	/// method and Start clear it to an empty string.
	/// </summary>
	public static string PetMode = string.Empty;
	
	public Material BGMaterial;
	public Transform[] CharacterPrefab;
	
	/// <summary>
	/// Set true as the last step of the _LevelFinish coroutine, so FixedUpdate starts calling
	/// UpdateLevelComplete. FinishStarTally sets it false to stop the tally.
	/// </summary>
	private bool LevelComplete = false;
	/// <summary>
	/// Animated value that SmoothDamp moves toward TotalPossibleScore. yVelocity is SmoothDamp's
	/// velocity state and must persist between calls, or the easing restarts on every step.
	/// </summary>
	private float StarScore = 0;
	private float yVelocity = 0;
	private bool StarStart1 = false;
	private bool StarStart2 = false;
	private bool StarStart3 = false;
	/// <summary>
	/// The StarComplete flags make each star's sound, pulse and PlayerPrefs write happen once, even
	/// though its band test stays true over many steps.
	/// </summary>
	private bool StarComplete1 = false;
	private bool StarComplete2 = false;
	private bool StarComplete3 = false;
	
	/// <summary>
	/// Value of "Points" when the scene started. LevelScore is the gain since then.
	/// </summary>
	private int StartingScore;
	private int TotalPossibleScore;
	private int LevelScore;
	/// <summary>
	/// Holds the Time.time at which Begin ran. _LevelFinish overwrites it with the elapsed seconds.
	/// </summary>
	private float LevelTime;
	
	/// <summary>
	/// Time.time after which AutoFocus may trigger the camera focus again.
	/// </summary>
	private float NextFocus;
	private float AutoFocusRate = 2.5f;
	/// <summary>
	/// Read from the per-character "Colossus" key. Only the value 1 lets UpdateSliders charge and
	/// show the Colossus button.
	/// </summary>
	private int ColossusUnlocked;
	/// <summary>
	/// Points to the most recently spawned display character. Death, finish and both load-out
	/// methods each replace it; the store, extras and LoadOutResume act only on that latest
	/// instance.
	/// </summary>
	private Transform CharacterFinish;
	private string LevelNameText;
	
	public virtual void Awake () {
		
		// Found here rather than in Start because SolidScreenWhiteOut parents its effect to this
		// camera on the next line.
		this.GUICam = GameObject.Find("GUICamera");
		// The scene opens under a solid white overlay that parents to the GUI camera.
		this.SolidScreenWhiteOut();
		
	}
	
	public virtual void Start () {
		
		// Each lookup is by exact object name. If a name is missing, the field is null and the
		// later SendMessage or camera calls on it throw.
		this.Player = GameObject.Find("Player");
		this.MainCam = GameObject.Find("Main Camera");
		this.GameplayCam = GameObject.Find("GamePlayCamera");
		this.GameDirector = GameObject.Find("GameDirector");
		this.Tapjoy = GameObject.Find("TapJoy");
		this.GameCenter = GameObject.Find("GameCenter");
		
		// These statics outlive scene loads, so they are reset here for each new level.
		PowerUpAvailable = true;
		ARMode = false;
		PetMode = string.Empty;
		
		NextFocus = Time.time;
		
		// Screens narrower than 1000 pixels get a fully opaque background material. Wider screens
		// get alpha 0.85.
		if(Screen.width < 1000){
			Color tempColor = BGMaterial.color;
			tempColor.a = 1f;
			BGMaterial.color = tempColor;
		}
		else{
			Color tempColor = BGMaterial.color;
			tempColor.a = 0.85f;
			BGMaterial.color = tempColor;
		}
		
		// Android builds remove the achievement and leaderboard buttons from both the HUD and the
		// finish screen.
		if(Application.platform == RuntimePlatform.Android){
			Destroy(AchievementsButton);
			Destroy(LeaderboardsButton);
			Destroy(AchievementsButtonFinish);
			Destroy(LeaderboardsButtonFinish);
		}
		
		// Snapshot taken before play starts, so that _LevelFinish can compute the points earned in
		// this scene alone.
		StartingScore = PlayerPrefs.GetInt("Points");
		
		Text_DodgeMod.Text = "+" + PetController.DodgeMod;
		Text_AttackMod.Text = "+" + PetController.AttackMod;
		Text_DamageMod.Text = "+" + PetController.DamageMod;
		
		// Underscores become spaces for display, so a scene named "Level_1-3" shows as "Level
		// 1-3". The raw name is still used for PlayerPrefs keys.
		LevelNameText = Application.loadedLevelName;
		LevelNameText = LevelNameText.Replace("_", " ");
		
		AkodomiteText.Text = string.Empty + PlayerPrefs.GetInt("Akodomite");
		CoinText.Text = string.Empty + PlayerPrefs.GetInt("Coins");
		// Per-character values are stored under keys prefixed with PetController.CharacterName,
		// for example name + "Level".
		LevelText.Text = string.Empty + PlayerPrefs.GetInt(PetController.CharacterName + "Level");
		PointsText.Text = string.Empty + PlayerPrefs.GetInt("Points");
		
		ColossusUnlocked = PlayerPrefs.GetInt(PetController.CharacterName + "Colossus");
		
		PanelManager_Game.BringIn("Panel_Start");
		
		Text_StartLevelName.Text = LevelNameText;
		
		// Panel_Start stays up for two seconds before Begin swaps in the HUD and starts the level
		// timer.
		Invoke("Begin",2);
		
		Messenger.use.Listen("gameplay", this);
		
		// Both buttons start hidden. UpdateSliders shows them once their charge reaches 1.
		this.SetColossusButton();
		this.SetSpecialButton();
		
	}
	
	/// <summary>
	/// Fixed steps stop while Time.timeScale is 0, so none of this per-step work, debug keys
	/// included, runs during a pause.
	/// </summary>
	public virtual void FixedUpdate () {
		
		this.DebugInput();
		this.UpdateSliders();
		if(LevelComplete) this.UpdateLevelComplete();
		if(ARMode) this.AutoFocus();
		
		// The Android screen follows the device only between the two landscape orientations;
		// portrait readings are ignored.
		if(Application.platform == RuntimePlatform.Android) {
			if(Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight) {
				Screen.orientation = ScreenOrientation.LandscapeRight;
			}
			if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft) {
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
		}
		
	}
	
	/// <summary>
	/// Each key release sends one change: a message to the Player, a full charge on a static, or an
	/// award message.
	/// </summary>
	public virtual void DebugInput(){
		if (Input.GetKeyUp(KeyCode.X)) {
			print("---DEBUG DELETE ALL PREFS---");
			// Removes every PlayerPrefs key, including currencies, best scores and unlocked
			// levels.
			PlayerPrefs.DeleteAll();
		}
		if (Input.GetKeyUp(KeyCode.D)) {
			print("---DEBUG GET DIRTY---");
			Player.SendMessage("GetDirty",0.2f);
		}
		if (Input.GetKeyUp(KeyCode.C)) {
			print("---DEBUG GET CLEAN---");
			Player.SendMessage("GetClean",1f);
		}
		if (Input.GetKeyUp(KeyCode.H)) {
			print("---DEBUG GET HUNGRY---");
			Player.SendMessage("GetHungry",0.4f);
		}
		if (Input.GetKeyUp(KeyCode.F)) {
			print("---DEBUG GET Full---");
			Player.SendMessage("GetFull",1f);
		}
		if (Input.GetKeyUp(KeyCode.E)) {
			print("---DEBUG GET ENERGY---");
			Player.SendMessage("Heal",1f);
		}
		if (Input.GetKeyUp(KeyCode.K)) {
			print("---DEBUG KILL---");
			Player.SendMessage("TakeDamage",10000);
		}
		if (Input.GetKeyUp(KeyCode.O)) {
			print("---DEBUG COLOSSUS---");
			PetController.ColossusCharge = 1;
		}
		if (Input.GetKeyUp(KeyCode.S)) {
			print("---DEBUG SPECIAL---");
			PetController.SpecialAttackCharge = 1;
		}
		if (Input.GetKeyUp(KeyCode.L)) {
			print("---DEBUG LEVEL UP---");
			Player.SendMessage("GainXP",100000);
		}
		if (Input.GetKeyUp(KeyCode.T)) {
			print("---DEBUG GET AKODOMITE---");
			new MessageAward(100, Award.Akodomite, string.Empty, string.Empty);
		}
		if (Input.GetKeyUp(KeyCode.N)) {
			print("---DEBUG GET COINS---");
			new MessageAward(100, Award.Coin, string.Empty, string.Empty);
		}
		if (Input.GetKeyUp(KeyCode.P)) {
			print("---DEBUG GET POINTS---");
			// Award type 1 is the literal that _Award treats as points.
			new MessageAward(1000, 1, string.Empty, string.Empty);
		}
	}
	
	/// <summary>
	/// Charges grow by a fixed amount per call, not per second, so fill time depends on the fixed
	/// timestep. With rate 0.001 and modifier 1, a charge needs 1000 calls, which is 20 s at a 0.02
	/// s step.
	/// </summary>
	public virtual void UpdateSliders(){
		if(!UpdateSlidersOn) return;
		
		// No charging or regeneration while paused or in AR mode.
		if(Time.timeScale == 0 || ARMode) return;
		
		if(ColossusUnlocked == 1){
			// A full charge swaps the slider for the button. Otherwise the charge keeps growing,
			// clamped to 0..1, and is mirrored on the slider.
			if(PetController.ColossusCharge >= 1){
				ButtonColossus.SetActiveRecursively(true);
				SliderColossus.gameObject.SetActiveRecursively(false);
			}
			else{
				ButtonColossus.SetActiveRecursively(false);
				SliderColossus.gameObject.SetActiveRecursively(true);
				PetController.ColossusCharge += PetController.ColossusChargeRate * PetController.ColossusChargeModifier;
				PetController.ColossusCharge = Mathf.Clamp01(PetController.ColossusCharge);
				SliderColossus.Value = PetController.ColossusCharge;
			}
		}
		else{
			ButtonColossus.SetActiveRecursively(false);
		}
		
		if(PetController.SpecialAttackCharge >= 1){
			ButtonSpecial.SetActiveRecursively(true);
			SliderSpecial.gameObject.SetActiveRecursively(false);
		}
		else{
			ButtonSpecial.SetActiveRecursively(false);
			SliderSpecial.gameObject.SetActiveRecursively(true);
			PetController.SpecialAttackCharge += PetController.SpecialAttackChargeRate * PetController.SpecialAttackChargeModifier;
			PetController.SpecialAttackCharge = Mathf.Clamp01(PetController.SpecialAttackCharge);
			SliderSpecial.Value = PetController.SpecialAttackCharge;
		}
		
		// Regeneration writes hit points back to PlayerPrefs on every call, clamped to
		// 0..MaxHitPoints. Example: 45 + 0.1 with max 50 stores 45.1, and the bar shows 45.1/50 =
		// 0.902.
		if(PetController.RegenerateHealthAmount > 0){
			float hitPoints = PlayerPrefs.GetFloat(PetController.CharacterName + "CurrentHitPoints");
			hitPoints += PetController.RegenerateHealthAmount;
			hitPoints = Mathf.Clamp(hitPoints,0,PlayerPrefs.GetInt(PetController.CharacterName + "MaxHitPoints"));
			PlayerPrefs.SetFloat(PetController.CharacterName + "CurrentHitPoints", hitPoints);
			UpdatePlayerHealth( (PlayerPrefs.GetFloat( PetController.CharacterName + "CurrentHitPoints")) / (PlayerPrefs.GetInt( PetController.CharacterName + "MaxHitPoints")) );
		}
	}
	
	/// <summary>
	/// Called by the Invoke in Start two seconds after load.
	/// </summary>
	public virtual void Begin(){
		
		PanelManager_HUD.BringIn("Player_HUD");
		
		PanelManager_Game.BringIn("Panel_Adventure");
		
		UpdateSlidersOn = true;
		
		// Start timestamp. Time.time does not advance while timeScale is 0, so paused time is left
		// out of the final duration.
		LevelTime = Time.time;
		
		// Constructed without being stored, like the other Message objects in this class.
		new MessageLevelStart(); 
		
		
	}
	
	public virtual void Menu(){
		// Loads the title scene directly instead of going through LoadingScreen.
		Application.LoadLevel("TitleScreen");
	}
	
	/// <summary>
	/// Each store entry hides the HUD and game panels, then tells StoreGUI which entry point was
	/// used so it can return to the right screen.
	/// </summary>
	public virtual void StoreOn(){

		PanelManager_HUD.Dismiss();
		
		PanelManager_Game.Dismiss();
		
		this.StoreGUI.SendMessage("OpenStore_FromPauseAdventure");
		
	}
	
	public virtual void StoreOnFromAdventure(){
		
		PanelManager_HUD.Dismiss();
		
		PanelManager_Game.Dismiss();
		
		// Unlike StoreOn, this entry also freezes time, disables the player, stops sliders and
		// switches PetController into Special mode, as PauseGame does.
		Time.timeScale = 0;
		GameController.PlayerActive = false;
		UpdateSlidersOn = false;
		
		this.ExtrasController.SendMessage("SetUpButtons");
		
		PetController.Mode = GameplayMode.Special;
		
		this.StoreGUI.SendMessage("OpenStore_FromAdventure");

	}
	
	public virtual void StoreOnFromFinish(){
		
		PanelManager_HUD.Dismiss();
		
		PanelManager_Game.Dismiss();
		
		// Requires that _LevelFinish or _PlayerDeath has already spawned CharacterFinish;
		// otherwise it is null here.
		CharacterFinish.gameObject.SetActiveRecursively(false);
		
		this.StoreGUI.SendMessage("OpenStore_FromFinish");
		
	}
	
	public virtual void FinishLevel(){
		
		// Return path from the store to the finish screen; it re-shows the display character that
		// StoreOnFromFinish hid.
		CharacterFinish.gameObject.SetActiveRecursively(true);
		PanelManager_Game.BringIn("Panel_Finish");
		
	}
	
	public virtual void StoreOnFromDeath(){
		
		PanelManager_HUD.Dismiss();
		
		PanelManager_Game.Dismiss();
		
		CharacterFinish.gameObject.SetActiveRecursively(false);
		
		this.StoreGUI.SendMessage("OpenStore_FromDeath");
		
	}
	
	/// <summary>
	/// Return path to the death screen, for example from the store. It relies on the character
	/// spawned by _PlayerDeath.
	/// </summary>
	public virtual void DeathOn(){
		
		PanelManager_HUD.Dismiss();
		
		PanelManager_Game.Dismiss();
		
		PanelManager_Game.BringIn("Panel_Died");
		
		CharacterFinish.gameObject.SetActiveRecursively(true);
		
	}
	
	public virtual void ExtrasOn(){
		
		PanelManager_HUD.Dismiss();
		
		PanelManager_Game.Dismiss();
		
		PanelManager_Game.BringIn("Panel_Extras");
		
		CharacterFinish.gameObject.SetActiveRecursively(false);
		
	}
	
	/// <summary>
	/// Leaves the extras panel and goes back to the death panel with its character visible again.
	/// </summary>
	public virtual void ExtrasBack(){
		
		PanelManager_Game.Dismiss();
		
		PanelManager_Game.BringIn("Panel_Died");
		
		CharacterFinish.gameObject.SetActiveRecursively(true);
		
	}
	
	public virtual void TapJoyOfferWall(){
		
		this.StoreGUI.SendMessage("TapjoyOfferWall");
	}
	
	public virtual void MusicOnOff(){
		print("--MusicOnOff---");
	}
	
	public virtual void SFXOnOff(){
		print("--SFXOnOff---");
	}
	
	public virtual void PlayVictorySound(){
		VictorySound.audio.Play();
	}
	
	public virtual void LevelSelect(){
		// SubMenu and TitleScreen.LevelToLoad are statics read after LoadingScreen loads, and they
		// pick the title screen's sub-menu.
		GameGUI.SubMenu = "Levels";
		TitleScreen.LevelToLoad = "TitleScreen";
		Application.LoadLevel("LoadingScreen");
	}
	
	public virtual void CharacterSelect(){
		GameGUI.SubMenu = "Characters";
		TitleScreen.LevelToLoad = "TitleScreen";
		Application.LoadLevel("LoadingScreen");
	}
	
	public virtual void PlayAgain(){
		// Reloads the current scene by name through the loading screen.
		TitleScreen.LevelToLoad = Application.loadedLevelName;
		Application.LoadLevel("LoadingScreen");
	}
	
	/// <summary>
	/// Stops player input and slider charging while the AR info panel is shown.
	/// </summary>
	public virtual void ARInfo(){
		
		PanelManager_Game.BringIn("Panel_ARInfo");
		GameController.PlayerActive = false;
		UpdateSlidersOn = false;
		PetController.Mode = GameplayMode.Special;
		
	}
	
	public virtual void _PlayerLevelUp(MessagePlayerLevelUp msg){
		
		LevelText.Text = string.Empty + PetController.Level;
		// The effect spawns at the player's current pose. LoadOutLevelUp then opens the load-out
		// panel with its own display character.
		Instantiate(this.LevelUpFX, Player.transform.position, Player.transform.rotation);
		this.FlashScreenWhiteOut();
		this.LevelUpSound.audio.Play();
		this.LoadOutLevelUp();
		
	}
	
	/// <summary>
	/// Coroutine. The first part runs at once; the panel swap and character spawn happen after a 4
	/// s wait.
	/// </summary>
	public virtual IEnumerator _PlayerDeath(MessagePlayerDeath msg){
		
		UpdateSlidersOn = false;
		PowerUpAvailable = false;
		
		this.SolidScreenWhiteOut();
		
		PanelManager_Activity.Dismiss();
		
		yield return new WaitForSeconds(4);
		
		PanelManager_HUD.Dismiss();
		
		this.VictorySound.audio.Play();
		
		int CharacterNumber = PlayerPrefs.GetInt("Character");
		
		// The saved "Character" index picks the prefab and must be within CharacterPrefab's
		// bounds. The spawn is scaled 6x and parented to CharacterPosDeath.
		this.CharacterFinish = (Transform)Instantiate(this.CharacterPrefab[CharacterNumber]
						, this.CharacterPosDeath.position
						, this.CharacterPosDeath.rotation
						);
		
		this.CharacterFinish.localScale = new Vector3(6,6,6);
		this.CharacterFinish.parent = this.CharacterPosDeath;
		
		PanelManager_Game.BringIn("Panel_Died");
		// The shared load-out label is hidden so it does not show on the death screen.
		Text_LoadOutLevelUp.SetActiveRecursively(false);
		
		Text_DeathLevelName.Text = LevelNameText;
		
	}
	
	/// <summary>
	/// Coroutine that records results and stages the finish screen: 1 s to the ruins image, 2 s
	/// more to the stars, 1 s more to the tally.
	/// </summary>
	public virtual IEnumerator _LevelFinish(MessageLevelFinish msg){
		
		UpdateSlidersOn = false;
		PowerUpAvailable = false;
		
		// Converts the start timestamp from Begin into elapsed seconds.
		LevelTime = Time.time - LevelTime;
		
		float BestTime = PlayerPrefs.GetFloat(Application.loadedLevelName+" BestTime");
		
		print(BestTime);
		
		// A missing key or a stored 0 counts as no record, and this run is saved. Otherwise only a
		// faster time replaces it. Example: stored 95.2 and a run of 88.7 saves 88.7; a run of 101
		// leaves 95.2.
		if(PlayerPrefs.HasKey(Application.loadedLevelName+" BestTime") && BestTime != 0){
			if(LevelTime < BestTime){
				BestTime = LevelTime;
				PlayerPrefs.SetFloat(Application.loadedLevelName+" BestTime", LevelTime);
			}
		}
		else{
			BestTime = LevelTime;
			PlayerPrefs.SetFloat(Application.loadedLevelName+" BestTime", LevelTime);
		}
		
		Text_Time.Text =  Helpers.FormatTime(LevelTime);
		Text_TimeBest.Text =  Helpers.FormatTime(BestTime);
		
		// Points gained during this scene, including any debug or activity awards.
		LevelScore = PlayerPrefs.GetInt("Points")-StartingScore;

		print(LevelScore);
		Text_Score.Text =  string.Empty+LevelScore;
		int BestScore = PlayerPrefs.GetInt(Application.loadedLevelName+" BestScore");
		
		print(BestScore);
		// The best score only ever increases.
		if(LevelScore > BestScore){
			BestScore = LevelScore;
			PlayerPrefs.SetInt(Application.loadedLevelName+" BestScore", BestScore);
		}
		
		// The next level opens (ten a world): counted as w*10+n, "Level_1-9" opens "Level_1-10" and "Level_1-10" opens "Level_2-1".
		string[] LevelNumbers = Application.loadedLevelName.Substring(6).Split("-"[0]);
		// int.Parse throws if the scene name after "Level_" is not two integers separated by a
		// dash. The "-"[0] argument passes the dash as a char to Split.
		int LevelIndex = int.Parse(LevelNumbers[0])*10+int.Parse(LevelNumbers[1]);
		PlayerPrefs.SetInt("Level_"+(LevelIndex/10)+"-"+(LevelIndex%10+1), 1);
		
		// The level's maximum score is read from a stored key. A missing key reads as 0; the first
		// UpdateLevelComplete call then passes the third-star test at once and ends the tally.
		TotalPossibleScore = PlayerPrefs.GetInt(Application.loadedLevelName+" Total");
		print(TotalPossibleScore);
		
		Text_ScoreBest.Text =  string.Empty+BestScore;
		
		PanelManager_HUD.Dismiss();
		
		LevelUpSound.audio.Play();
		
		Text_FinishLevelName.Text = LevelNameText;
		
		// Fades the white-out material from white to clear over 0.5 s, uncovering the finish
		// scene.
		FadeMaterial.Do(WhiteOut.renderer.material, EZAnimation.ANIM_MODE.To, Color.white, Color.clear, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0);
		
		int CharacterNumber = PlayerPrefs.GetInt("Character");
		
		// Scaled 5x and, unlike the death spawn, not parented to its marker.
		CharacterFinish = (Transform)Instantiate(CharacterPrefab[CharacterNumber]
											,CharacterPos.position
											,CharacterPos.rotation);
		
		CharacterFinish.localScale = new Vector3(5,5,5);
		
		Text_FinishFeedback.Text = string.Empty;
		
		// Sliders are emptied before the panel appears so the tally always fills them from zero.
		Slider_Star1.Value = 0;
		Slider_Star2.Value = 0;
		Slider_Star3.Value = 0;
		
		PanelManager_Game.BringIn("Panel_Finish");
		
		// Everything on the finish panel starts hidden. The waits below reveal it in stages, and
		// FinishAddStats shows the buttons and time/score containers last.
		Button_FinishPlay.SetActiveRecursively(false);
		Button_FinishStore.SetActiveRecursively(false);
		RuinsImage.SetActiveRecursively(false);
		Slider_Star1.gameObject.SetActiveRecursively(false);
		Slider_Star2.gameObject.SetActiveRecursively(false);
		Slider_Star3.gameObject.SetActiveRecursively(false);
		Time_Container.SetActiveRecursively(false);
		Score_Container.SetActiveRecursively(false);
		
		yield return new WaitForSeconds(1);
		
		RuinsImage.SetActiveRecursively(true);
		
		RuinsImage.animation.Play();
		VictorySound.audio.Play();
		
		yield return new WaitForSeconds(2);
		
		Slider_Star1.gameObject.SetActiveRecursively(true);
		Slider_Star2.gameObject.SetActiveRecursively(true);
		Slider_Star3.gameObject.SetActiveRecursively(true);
		VictorySound.audio.Play();
		
		// The three stars pulse between scales 2.3 and 1.8 with start delays of 0.2, 0.4 and 0.6
		// s, giving a staggered ripple.
		AnimateScale.Do( Slider_Star1.gameObject, EZAnimation.ANIM_MODE.PingPong, new Vector3(2.3f,2.3f,2.3f), new Vector3(1.8f,1.8f,1.8f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.SineInOut), 0.75f, 0.2f);
		AnimateScale.Do( Slider_Star2.gameObject, EZAnimation.ANIM_MODE.PingPong, new Vector3(2.3f,2.3f,2.3f), new Vector3(1.8f,1.8f,1.8f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.SineInOut), 0.75f, 0.4f);
		AnimateScale.Do( Slider_Star3.gameObject, EZAnimation.ANIM_MODE.PingPong, new Vector3(2.3f,2.3f,2.3f), new Vector3(1.8f,1.8f,1.8f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.SineInOut), 0.75f, 0.6f);
		
		yield return new WaitForSeconds(1);
		
		// From here FixedUpdate drives UpdateLevelComplete on each step.
		LevelComplete = true;

	}
	
	/// <summary>
	/// SmoothDamp moves StarScore toward TotalPossibleScore with a 2.5 s smooth time and only
	/// approaches it, so the last band ends at 99%. Bands are 0–40% for star 1, 40–80% for star 2
	/// and 80–99% for star 3. Example with total 1000: at 600, star 1 completes and slider 2 shows
	/// (600-400)/400 = 0.5; at 900, slider 3 shows (900-800)/190 ≈ 0.53.
	/// </summary>
	public virtual void UpdateLevelComplete(){
		
		float smoothTime = 2.5f;
		
		StarScore = Mathf.SmoothDamp(StarScore, TotalPossibleScore, ref yVelocity, smoothTime);
		print(StarScore);
		
		if(StarScore < TotalPossibleScore*0.40f){
			if(!StarStart1) StarStart1 = true;
			Slider_Star1.Value = StarScore/(TotalPossibleScore*0.40f);
		}
		if(StarScore >= TotalPossibleScore*0.40f && StarScore < TotalPossibleScore*0.80f) {
			if(!StarStart2) StarStart2 = true;
			if(!StarComplete1){
				StarComplete1 = true;
				FinishStarEvent(Slider_Star1);
				PlayerPrefs.SetInt(Application.loadedLevelName+" Star1", 1);
			}
			Slider_Star2.Value = (StarScore-(TotalPossibleScore*0.40f))/(TotalPossibleScore*0.40f);
		}
		if(StarScore >= TotalPossibleScore*0.80f && StarScore < TotalPossibleScore*0.99f) {
			if(!StarStart3) StarStart3 = true;
			if(!StarComplete2){
				StarComplete2 = true;
				FinishStarEvent(Slider_Star2);
				PlayerPrefs.SetInt(Application.loadedLevelName+" Star2", 1);
			}
			Slider_Star3.Value = (StarScore-(TotalPossibleScore*0.80f))/(TotalPossibleScore*0.19f);
		}
		if(StarScore >= TotalPossibleScore*0.99f && !StarComplete3){
			StarComplete3 = true;
			FinishStarEvent(Slider_Star3);
			PlayerPrefs.SetInt(Application.loadedLevelName+" Star3", 1);
			FinishStarTally();
		}
		else{
			// The tally stops once StarScore passes the player's LevelScore, so the stars reflect
			// the score actually earned. With total 1000 and LevelScore 500, it ends with star 1
			// done and star 2 a quarter full. A LevelScore of 0 or less ends it on the first call.
			if(StarScore >= LevelScore){
				FinishStarTally();
			}
		}
	}
	
	/// <summary>
	/// Plays the victory sound and gives a completed star a larger pulse, from 3 down to 2.
	/// </summary>
	public virtual void FinishStarEvent(UISlider StarSlider){
		VictorySound.audio.Play();
		AnimateScale.Do( StarSlider.gameObject, EZAnimation.ANIM_MODE.PingPong, new Vector3(3f,3f,3f), new Vector3(2f,2f,2f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.SineInOut), 0.75f, 0);
	}
	
	/// <summary>
	/// Final reveal: the white-out fades again and the play/store buttons and time/score containers
	/// appear.
	/// </summary>
	public virtual void FinishAddStats(){
		FadeMaterial.Do(WhiteOut.renderer.material, EZAnimation.ANIM_MODE.To, Color.white, Color.clear, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.5f, 0);
		Button_FinishPlay.SetActiveRecursively(true);
		Button_FinishStore.SetActiveRecursively(true);
		Time_Container.SetActiveRecursively(true);
		Score_Container.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Clearing LevelComplete stops the per-step tally. The feedback word is picked from
	/// StarScore's share of the total; with total 1000, a tally ending at 650 shows "GREAT!".
	/// </summary>
	public virtual void FinishStarTally(){
		LevelComplete = false;
		VictorySound.audio.Play();
		string feedbackText=null;
		if(StarScore < TotalPossibleScore*0.30f){ feedbackText = "ALRIGHT!";}
		if(StarScore >= TotalPossibleScore*0.30f && StarScore < TotalPossibleScore*0.50f ){ feedbackText = "WAY TO GO!";}
		if(StarScore >= TotalPossibleScore*0.50f && StarScore < TotalPossibleScore*0.60f ){ feedbackText = "VERY GOOD!";}
		if(StarScore >= TotalPossibleScore*0.60f && StarScore < TotalPossibleScore*0.70f ){ feedbackText = "GREAT!";}
		if(StarScore >= TotalPossibleScore*0.70f && StarScore < TotalPossibleScore*0.80f ){ feedbackText = "SUPER!";}
		if(StarScore >= TotalPossibleScore*0.80f && StarScore < TotalPossibleScore*0.90f ){ feedbackText = "AWESOME!";}
		if(StarScore >= TotalPossibleScore*0.90f){ feedbackText = "AMAZING!";}
		Text_FinishFeedback.Text = feedbackText;
		AnimateScale.Do( Text_FinishFeedback.gameObject, EZAnimation.ANIM_MODE.PingPong, new Vector3(1.5f,1.5f,1.5f), new Vector3(1f,1f,1f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.SineInOut), .75f, 0);
		FinishAddStats();
	}
	
	public virtual void ToLevelSelect(){
		// Restores normal time before leaving, in case the game was paused.
		Time.timeScale = 1;
		LevelSelect();
	}
	
	public virtual void NextLevel(){
		
		Time.timeScale = 1;
		LevelSelect();
		
	}
	
	/// <summary>
	/// The float divided by the int gives a 0..1 ratio for the bar. A MaxHitPoints of 0 gives an
	/// infinite or NaN value.
	/// </summary>
	public virtual void SetPlayerHealth(){
		print("CurrentHitPoints: "+PlayerPrefs.GetFloat(PetController.CharacterName + "CurrentHitPoints"));
		print("MaxHitPoints: "+PlayerPrefs.GetInt(PetController.CharacterName + "MaxHitPoints"));
		UpdatePlayerHealth( (PlayerPrefs.GetFloat( PetController.CharacterName + "CurrentHitPoints")) / (PlayerPrefs.GetInt( PetController.CharacterName + "MaxHitPoints")) );
	}
	
	/// <summary>
	/// Expects a ratio, not raw hit points; the value goes straight to the slider.
	/// </summary>
	public virtual void UpdatePlayerHealth(float amount){
		print("HEALTH AMOUNT: "+amount);
		PlayerHealth.Value = amount;
	}
	
	/// <summary>
	/// Same ratio approach as SetPlayerHealth, using the per-character XP keys.
	/// </summary>
	public virtual void SetPlayerXP(){
		print("CurrentXP: "+PlayerPrefs.GetFloat(PetController.CharacterName + "CurrentXP"));
		print("MaxXP: "+PlayerPrefs.GetInt(PetController.CharacterName + "MaxXP"));
		UpdatePlayerXP( (PlayerPrefs.GetFloat( PetController.CharacterName + "CurrentXP")) / (PlayerPrefs.GetInt( PetController.CharacterName + "MaxXP")) );
	}
	
	public virtual void UpdatePlayerXP(float amount){
		print("XP AMOUNT: "+amount);
		PlayerXP.Value = amount;
	}
	
	/// <summary>
	/// Called from Start. The button stays hidden until UpdateSliders finds a full charge.
	/// </summary>
	public virtual void SetColossusButton(){
		if(ColossusUnlocked == 1){
			ButtonColossus.SetActiveRecursively(false);
		}
		else{
			ButtonColossus.SetActiveRecursively(false);
		}
	}
	
	public virtual void SetSpecialButton(){
		ButtonSpecial.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Opens the enemy HUD on the activity panel manager and fills it from the message. ResumeGame
	/// and LoadOutResume reopen it while GameController.EnemyOn is set.
	/// </summary>
	public virtual void _EnemyOn(MessageEnemyOn msg){
		PanelManager_Activity.BringIn("Enemy_HUD");
		EnemyNameText.Text = msg.enemyName;
		EnemyLevelText.Text = msg.enemyLevel;
		UpdateEnemyHealth(msg.enemyHealth);
	}
	
	public virtual void _EnemyOff(MessageEnemyOff msg){
		PanelManager_Activity.Dismiss();
	}
	
	public virtual void UpdateEnemyHealth(float amount){
		EnemyHealth.Value = amount;
	}
	
	/// <summary>
	/// Returns from the store into AR play with the HUD and AR panel, and re-enables the player.
	/// </summary>
	public virtual void ARModeFromStore(){ 
		
		PanelManager_HUD.BringIn("Player_HUD");
		
		PanelManager_Game.BringIn("Panel_AR");
		
		GameController.PlayerActive = true;
		
		
	}
	
	/// <summary>
	/// Switches into AR. Slider charging stops, the player is sent the image target, the AR system
	/// is started, and the AR camera is placed at its target and aimed at the image before the
	/// other two cameras are turned off.
	/// </summary>
	public virtual void GateIn(){

		new MessageGateIn();
		
		UpdateSlidersOn = false;

		Player.SendMessage("GateIn",AR_ImageTarget);

		PanelManager_Game.BringIn("Panel_AR");

		PanelManager_Activity.Dismiss();

		AR_System.BroadcastMessage("StartQCAR");
		AR_System.BroadcastMessage("ARModeOn");
		
		AR_Cam.transform.position = AR_CamTarget.position;
		AR_Cam.transform.LookAt(AR_ImageTarget.position);

		AR_Cam.camera.enabled = true;
		MainCam.camera.enabled = false;
		GameplayCam.camera.enabled = false;

		// An immediate focus request on entry. AutoFocus then repeats it on a timer once ARMode is
		// true.
		CameraFocus();

		FlashPref();

		ARMode = true;
		
	}
	
	/// <summary>
	/// Reverses GateIn: gameplay cameras back on, AR camera off, and the main camera told to reset
	/// its start position.
	/// </summary>
	public virtual void GateOut(){
		
		new MessageGateOut();
		
		UpdateSlidersOn = true;
		
		Player.SendMessage("GateOut");
		
		PanelManager_Game.BringIn("Panel_Adventure");
		
		PanelManager_Activity.Dismiss();
		
		AR_Cam.camera.enabled = false;
		MainCam.camera.enabled = true;
		GameplayCam.camera.enabled = true;
		
		MainCam.SendMessage("SetStartPosition");
		
		GameController.PlayerActive = true;

		ARMode = false;
		
	}
	
	/// <summary>
	/// These three methods broadcast to AR_System and all of its children.
	/// </summary>
	public virtual void FlashPref(){
		AR_System.BroadcastMessage("FlashPref");
	}
	
	public virtual void CameraFlash(){
		AR_System.BroadcastMessage("ToggleFlash");
	}
	
	public virtual void CameraFocus(){
		AR_System.BroadcastMessage("TriggerAutoFocus");
	}
	
	/// <summary>
	/// Refocus interval is 2.5 s, or four times that (10 s) when GameController.ARTrackMod is above
	/// 1. It uses Time.time, so it waits while time is frozen.
	/// </summary>
	public virtual void AutoFocus(){
		if(Time.time > NextFocus){
			if(GameController.ARTrackMod > 1){
				NextFocus = Time.time + (AutoFocusRate * 4);
			}
			else{
				NextFocus = Time.time + AutoFocusRate;
			}
			CameraFocus();
		}
	}
	
	/// <summary>
	/// Each activity store entry tags PetMode, hides both panels, disables the player and opens the
	/// store at its activity entry point.
	/// </summary>
	public virtual void CleanStore(){ 
		
		PetMode = "Brush";
		
		PanelManager_Game.Dismiss();
		
		PanelManager_HUD.Dismiss();
		
		GameController.PlayerActive = false;
		
		this.StoreGUI.SendMessage("OpenStore_FromCleaning");
		
	}
	
	public virtual void CleanOn(){

		// The stored per-character "Cleanliness" value is halved (0.8 becomes 0.4), then the
		// player is asked to refresh its dirt material.
		float tempDirty = PlayerPrefs.GetFloat( PetController.CharacterName + "Cleanliness" );
		
		tempDirty = tempDirty*0.5f;
		
		PlayerPrefs.SetFloat( PetController.CharacterName + "Cleanliness", tempDirty );
		
		this.Player.SendMessage("SetDirtyMaterial");
		
		PanelManager_HUD.BringIn("Player_HUD");
		
		this.PanelManager_Activity.BringIn("Cleaning_HUD");
		
		PanelManager_Game.Dismiss();
		
		new MessageCleanOn();
		
	}
	
	/// <summary>
	/// Shared end of cleaning. It is reached directly or through the _CleanOff message handler and
	/// returns to the AR panel with the player active.
	/// </summary>
	public virtual void CleanOff(){
		
		GameController.PlayerActive = true;
		
		PanelManager_Game.BringIn("Panel_AR");
		
		PanelManager_Activity.Dismiss();
		
		PetMode = string.Empty;
		
	}
	
	public virtual void _CleanOff(MessageCleanOff msg){
		CleanOff();
	}
	
	public virtual void TrainStore(){ 
		
		PetMode = "Training";
		
		PanelManager_Game.Dismiss();
		
		PanelManager_HUD.Dismiss();
		
		GameController.PlayerActive = false;
		
		this.StoreGUI.SendMessage("OpenStore_FromTraining");
		
	}
	
	/// <summary>
	/// Unlike CleanOn and FeedOn, this re-enables the player and leaves the game panel as it is.
	/// </summary>
	public virtual void TrainOn(){

		PanelManager_HUD.BringIn("Player_HUD");
		
		PanelManager_Activity.BringIn("Training_HUD");
	
		new MessageTrainOn();

		GameController.PlayerActive = true;
		
	}
	
	public virtual void TrainOff(){
		
		PanelManager_Game.BringIn("Panel_AR");

		PanelManager_Activity.Dismiss();
		
		PetMode = string.Empty;
		
	}
	
	public virtual void _TrainOff(MessageTrainOff msg){
		TrainOff();
	}
	
	public virtual void FeedStore(){ 
		
		PetMode = "Food";
		
		PanelManager_Game.Dismiss();
		
		PanelManager_HUD.Dismiss();
		
		GameController.PlayerActive = false;
		
		this.StoreGUI.SendMessage("OpenStore_FromFeeding");
		
	}
	
	public virtual void FeedOn(){
		
		// Halves the stored per-character "Hunger" value before the feeding HUD opens; 0.6 becomes
		// 0.3.
		float tempHungry = PlayerPrefs.GetFloat( PetController.CharacterName + "Hunger" );
		
		tempHungry = tempHungry*0.5f;
		
		PlayerPrefs.SetFloat( PetController.CharacterName + "Hunger", tempHungry );
		
		PanelManager_HUD.BringIn("Player_HUD");
		
		PanelManager_Activity.BringIn("Feeding_HUD");
		
		PanelManager_Game.Dismiss();
		
		new MessageFeedOn();
		
	}

	public virtual void FeedOff(){
		
		PanelManager_Game.BringIn("Panel_AR");

		PanelManager_Activity.Dismiss();
		
		PetMode = string.Empty;
		
	}
	
	public virtual void _FeedOff(MessageFeedOff msg){
		FeedOff();
	}
	
	/// <summary>
	/// Raises the Off message for whichever activity flag is set, then asks the GameDirector to
	/// reset the player onto the AR image target.
	/// </summary>
	public virtual void ActivityExit(){

		if(CleaningController.GameOn) new MessageCleanOff();
		if(TrainingController.GameOn) new MessageTrainOff();
		if(FeedingController.GameOn) new MessageFeedOff();
		
		GameDirector.SendMessage("PlayerResetAR",AR_ImageTarget);
		
		
		
	}
	
	/// <summary>
	/// Adds the award to the stored total, writes it back and updates the matching HUD text and
	/// store. Type 1 is points and type 4 adds to "Saves" with no display. Example: 1000 points on
	/// 2500 saves 3500, and the popup shows the award amount, "YOU EARNED\n1000 Points!", not the
	/// total.
	/// </summary>
	public virtual void _Award(MessageAward msg){
		
		string tempType = null;
		
		int Amount = 0;
		
		if(msg.awardType == 1){
			Amount = PlayerPrefs.GetInt("Points");
			Amount += msg.awardAmount;
			PointsText.Text = string.Empty+Amount;
			PlayerPrefs.SetInt("Points", Amount);
			tempType = "Points";
			print(Amount + " Points Awarded");
		}
		else if(msg.awardType == Award.Coin){
			Amount = PlayerPrefs.GetInt("Coins");
			Amount += msg.awardAmount;
			CoinText.Text = string.Empty+Amount;
			StoreGUI.SendMessage("UpdateCoins",Amount);
			PlayerPrefs.SetInt("Coins",Amount);
			tempType = "Coins";
			print(Amount + " Coins Awarded");
		}
		else if(msg.awardType == Award.Akodomite){
			Amount = PlayerPrefs.GetInt("Akodomite");
			Amount += msg.awardAmount;
			AkodomiteText.Text = string.Empty+Amount;
			StoreGUI.SendMessage("UpdateAkodomite",Amount);
			PlayerPrefs.SetInt("Akodomite", Amount);
			tempType = "Akodomite";
			print(Amount + " Akodomite Awarded");
		}
		else if(msg.awardType == 4){
			Amount = PlayerPrefs.GetInt("Saves");
			Amount += msg.awardAmount;
			PlayerPrefs.SetInt("Saves", Amount);
		}
		
		// The award panel opens only when the message carries text. Silent awards just update
		// totals.
		if(msg.awardText != string.Empty){
		
			PanelManager_Game.BringIn("Panel_Award");
			AwardText.Text = msg.awardText;
			AwardCurrency.Text = "YOU EARNED\n"+msg.awardAmount +" "+ tempType+"!";
			
		}
		
		// The stat line is cleared when empty so a previous award's stat does not linger.
		if(msg.awardStat != string.Empty){
			AwardStat.Text = msg.awardStat;
		}
		else{
			AwardStat.Text = string.Empty;
		}
		
	}

	/// <summary>
	/// Refreshes the three modifier labels from PetController, as Start does.
	/// </summary>
	public virtual void UpdateStats(){
		Text_DodgeMod.Text = "+" + PetController.DodgeMod;
		Text_AttackMod.Text = "+" + PetController.AttackMod;
		Text_DamageMod.Text = "+" + PetController.DamageMod;
	}
	
	/// <summary>
	/// Closes the award popup by returning to the AR or adventure panel and resetting the player on
	/// the image target.
	/// </summary>
	public virtual void AwardResumeGame(){
		if(ARMode) PanelManager_Game.BringIn("Panel_AR");
		else PanelManager_Game.BringIn("Panel_Adventure");
		
		GameController.PlayerActive = true;
		GameDirector.SendMessage("PlayerResetAR",AR_ImageTarget);
		
	}
	
	public virtual void ElderOn(){
		Player.SendMessage("ElderOn");
	}
	
	public virtual void HealOn(){
		Player.SendMessage("HealOn");
	}
	
	public virtual void SpecialOn(){
		Player.SendMessage("SpecialOn");
	}
	
	/// <summary>
	/// These three setters receive new totals, not increments.
	/// </summary>
	public virtual void UpdateAkodomite(int amount){
		AkodomiteText.Text = string.Empty+amount;
	}
	
	public virtual void UpdateCoins(int amount){
		CoinText.Text = string.Empty+amount;
	}
	
	public virtual void UpdateLevel(int amount){
		LevelText.Text = string.Empty+amount;
	}
	
	/// <summary>
	/// With timeScale 0, Time.time-based timers stop and FixedUpdate stops running. The open
	/// activity HUD, either a mini-game's or the enemy's, is dismissed and ResumeGame reopens it.
	/// </summary>
	public virtual void PauseGame(){
		
		PanelManager_Game.BringIn("Panel_Pause");
		Time.timeScale = 0;
		GameController.PlayerActive = false;
		UpdateSlidersOn = false;

		ExtrasController.SendMessage("SetUpButtons");
		
		PetController.Mode = GameplayMode.Special;
		
		
		if(ARMode){
			if(CleaningController.GameOn){ PanelManager_Activity.Dismiss();}
			if(TrainingController.GameOn){ PanelManager_Activity.Dismiss();}
			if(FeedingController.GameOn){ PanelManager_Activity.Dismiss();}
		}
		else{
			if(GameController.EnemyOn){ PanelManager_Activity.Dismiss();}
		}
		
	}

	/// <summary>
	/// In AR, the active mini-game's HUD replaces the AR panel. Cleaning also keeps the player
	/// inactive. Otherwise the adventure panel returns, plus the enemy HUD if an enemy is engaged.
	/// </summary>
	public virtual void ResumeGame(){
		
		Time.timeScale = 1;
		GameController.PlayerActive = true;
		UpdateSlidersOn = true;
		
		PanelManager_HUD.BringIn("Player_HUD");
		
		PetController.Mode = GameplayMode.Normal;
		
		Player.SendMessage("AdjustSoundVolume");
		
		if(ARMode){
			PanelManager_Game.BringIn("Panel_AR");
			if(CleaningController.GameOn){ PanelManager_Activity.BringIn("Cleaning_HUD"); PanelManager_Game.Dismiss(); GameController.PlayerActive = false;}
			if(TrainingController.GameOn){ PanelManager_Activity.BringIn("Training_HUD"); PanelManager_Game.Dismiss();}
			if(FeedingController.GameOn){ PanelManager_Activity.BringIn("Feeding_HUD"); PanelManager_Game.Dismiss();}
		}
		else{
			PanelManager_Game.BringIn("Panel_Adventure");
			if(GameController.EnemyOn){ PanelManager_Activity.BringIn("Enemy_HUD");}
		}
		
	}
	
	/// <summary>
	/// Opened on level-up. The level-up label stays visible here, while LoadOut hides it, and time
	/// is not frozen.
	/// </summary>
	public virtual void LoadOutLevelUp(){ 
		
		int CharacterNumber = PlayerPrefs.GetInt("Character");
		
		// Each call spawns a new character into CharacterFinish; LoadOutResume removes it.
		this.CharacterFinish = (Transform)Instantiate(this.CharacterPrefab[CharacterNumber]
			,this.CharacterPosLoadOut.position
			,this.CharacterPosLoadOut.rotation
			);
		
		this.CharacterFinish.localScale = new Vector3(6,6,6);
		this.CharacterFinish.parent = this.CharacterPosLoadOut;
		
		new MessageLoadOutIn();
		
		PanelManager_Game.BringIn("Panel_LoadOut");
		GameController.PlayerActive = false;
		UpdateSlidersOn = false;
		
		PetController.Mode = GameplayMode.Special;
		
		PanelManager_Activity.Dismiss();
		
	}
	
	/// <summary>
	/// Load-out opened on request. The display character is parented to CharacterPosLoadOut at 6x,
	/// and whatever activity HUD is open is dismissed as in PauseGame.
	/// </summary>
	public virtual void LoadOut(){ 
		
		int CharacterNumber = PlayerPrefs.GetInt("Character");
		
		this.CharacterFinish = (Transform)Instantiate(this.CharacterPrefab[CharacterNumber]
			,this.CharacterPosLoadOut.position
			,this.CharacterPosLoadOut.rotation
			);
		
		this.CharacterFinish.localScale = new Vector3(6,6,6);
		this.CharacterFinish.parent = this.CharacterPosLoadOut;
		
		new MessageLoadOutIn();
		
		PanelManager_Game.BringIn("Panel_LoadOut");
		
		Text_LoadOutLevelUp.SetActiveRecursively(false);
		
		GameController.PlayerActive = false;
		UpdateSlidersOn = false;
		
		PetController.Mode = GameplayMode.Special;
		
		if(ARMode){
			if(CleaningController.GameOn){ PanelManager_Activity.Dismiss();}
			if(TrainingController.GameOn){ PanelManager_Activity.Dismiss();}
			if(FeedingController.GameOn){ PanelManager_Activity.Dismiss();}
		}
		else{
			if(GameController.EnemyOn){ PanelManager_Activity.Dismiss();}
		}
	}
	
	/// <summary>
	/// Requires a spawned CharacterFinish, which it destroys. It restores time, player and sliders,
	/// then reopens the HUD chosen as in ResumeGame.
	/// </summary>
	public virtual void LoadOutResume(){
		
		Destroy(CharacterFinish.gameObject);
		Time.timeScale = 1;
		GameController.PlayerActive = true;
		UpdateSlidersOn = true;
		
		PanelManager_HUD.BringIn("Player_HUD");
		
		PetController.Mode = GameplayMode.Normal;
		
		new MessageLoadOutOut();
		
		Player.SendMessage("AdjustSoundVolume");
		
		if(ARMode){
			PanelManager_Game.BringIn("Panel_AR");
			if(CleaningController.GameOn){ 
				PanelManager_Activity.BringIn("Cleaning_HUD"); 
				PanelManager_Game.Dismiss(); 
				GameController.PlayerActive = false;
			}
			if(TrainingController.GameOn){ 
				PanelManager_Activity.BringIn("Training_HUD"); 
				PanelManager_Game.Dismiss();
			}
			if(FeedingController.GameOn){ 
				PanelManager_Activity.BringIn("Feeding_HUD"); 
				PanelManager_Game.Dismiss();
			}
		}
		else{
			PanelManager_Game.BringIn("Panel_Adventure");
			if(GameController.EnemyOn){ 
				PanelManager_Activity.BringIn("Enemy_HUD");
			}
			else{
				// With no enemy engaged, SpecialAttackComplete is sent up the Player's hierarchy.
				this.Player.SendMessageUpwards("SpecialAttackComplete");
			}
		}
		
	}
	
	/// <summary>
	/// Spawns the effect at the GUI camera, parents it there, tilts it 90 degrees on x and moves it
	/// 5 units along local z so it sits in front of the camera.
	/// </summary>
	public virtual void FlashScreenDamage(){
		
		Transform tempTransform = (Transform)Instantiate(this.ScreenDamageFX, this.GUICam.transform.position, Quaternion.identity);
		
		tempTransform.transform.parent = this.GUICam.transform;
		
		Vector3 tempRot = tempTransform.transform.localEulerAngles;
		
		tempRot.x = 90;
		
		tempTransform.transform.localEulerAngles = tempRot;
		
		float tempZ = tempTransform.transform.localPosition.z + 5;
		
		Vector3 tempPos = tempTransform.transform.localPosition;
		
		tempPos.z = tempZ;
		
		tempTransform.transform.localPosition = tempPos;
		
	}
	
	/// <summary>
	/// Same placement as FlashScreenDamage, with the white-out prefab.
	/// </summary>
	public virtual void FlashScreenWhiteOut(){
		
		Transform tempTransform = (Transform)Instantiate(this.ScreenWhiteOutFX, this.GUICam.transform.position, Quaternion.identity);
		
		tempTransform.transform.parent = this.GUICam.transform;
		
		Vector3 tempRot = tempTransform.transform.localEulerAngles;
		
		tempRot.x = 90;
		
		tempTransform.transform.localEulerAngles = tempRot;
		
		float tempZ = tempTransform.transform.localPosition.z + 5;
		
		Vector3 tempPos = tempTransform.transform.localPosition;
		
		tempPos.z = tempZ;
		
		tempTransform.transform.localPosition = tempPos;
		
	}
	
	/// <summary>
	/// Same placement again, with the solid white-out prefab; Awake uses it to cover the scene on
	/// load.
	/// </summary>
	public virtual void SolidScreenWhiteOut(){
		
		Transform tempTransform = (Transform)Instantiate(this.SolidWhiteOutFX, this.GUICam.transform.position, Quaternion.identity);
		
		tempTransform.transform.parent = this.GUICam.transform;
		
		Vector3 tempRot = tempTransform.transform.localEulerAngles;
		
		tempRot.x = 90;
		
		tempTransform.transform.localEulerAngles = tempRot;
		
		float tempZ = tempTransform.transform.localPosition.z + 5;
		
		Vector3 tempPos = tempTransform.transform.localPosition;
		
		tempPos.z = tempZ;
		
		tempTransform.transform.localPosition = tempPos;
		
	}
	
	/// <summary>
	/// Teleport and both gate messages all trigger the same white flash.
	/// </summary>
	public virtual void _Teleport(MessageTeleport msg){
		this.FlashScreenWhiteOut();
	}
	
	public virtual void _GateIn(MessageGateIn msg){
		this.FlashScreenWhiteOut();
	}
	
	public virtual void _GateOut(MessageGateOut msg){
		this.FlashScreenWhiteOut();
	}
	
}
