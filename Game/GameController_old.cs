/*
 * Drives the pet HUD. Awake records the HUD's resting position, hides the activity, camera,
 * social, laser and ball panels, and finds the reward texts and the toy buttons by scene name.
 * Start then shows the action panel, loads or seeds the saved stats and starts a once-a-minute
 * energy tick. Each stat change goes through its Update method, which reads the PlayerPrefs value,
 * adds the amount, clamps it, writes it back and refreshes the bar or label. Other methods swap
 * menu panels, set Time.timeScale to pause or resume activities, and move the HUD with
 * EZAnimation.
 */
using UnityEngine;
using System;

[Serializable]
public class GameController_old : MonoBehaviour
{
	public UIPanelManager mainMenu;
	public GameObject ARCamera;
	public GameObject HUD;
	/// <summary>
	/// Resting local position of the HUD, captured in Awake. HUDEnd is the same point 5 units
	/// higher, and HUDIn and HUDOut tween between the two.
	/// </summary>
	private Vector3 HUDStart;
	private Vector3 HUDEnd;
	private Vector3 SocialStart;
	private Vector3 SocialEnd;
	private Vector3 MicroStart;
	private Vector3 MicrolEnd;
	public GameObject LaserController;
	public GameObject BallController;
	public GameObject FeedController;
	public GameObject ActivityPanel;
	public GameObject CameraPanel;
	public GameObject SocialPanel;
	public GameObject LaserPanel;
	public GameObject BallPanel;
	public UISlider EnergyBar;
	public UISlider HealthBar;
	public SpriteText LevelNumber;
	public UISlider ExperienceBar;
	public SpriteText CoinAmount;
	public SpriteText CrystalAmount;
	/// <summary>
	/// Static, so other scripts can reach the reward labels without a reference. They are filled in
	/// Awake and stay null until it runs.
	/// </summary>
	[NonSerialized]
	public static SpriteText RewardText1;
	[NonSerialized]
	public static SpriteText RewardText2;
	[NonSerialized]
	public static SpriteText RewardText3;
	/// <summary>
	/// Found by name in Awake. ToyOn enables each button only when current energy meets that
	/// activity's requirement.
	/// </summary>
	private UIBtnChangePanel LaserButton;
	private UIBtnChangePanel BallButton;
	
	public virtual void  Awake()
	{
		HUDStart = HUD.transform.localPosition;
		HUDEnd = new Vector3(HUDStart.x,HUDStart.y + 5,HUDStart.z);
		// These panels start hidden and are switched on by the matching On and Activate methods;
		// nothing in this class hides them again.
		ActivityPanel.SetActiveRecursively(false);
		CameraPanel.SetActiveRecursively(false);
		SocialPanel.SetActiveRecursively(false);
		LaserPanel.SetActiveRecursively(false);
		BallPanel.SetActiveRecursively(false);
		// GameObject.Find only returns active objects, so these objects must be active when Awake
		// runs; a name that is not found makes GetComponent throw.
		RewardText1 = (SpriteText)GameObject.Find("Text_Reward1").GetComponent(typeof(SpriteText));
		RewardText2 = (SpriteText)GameObject.Find("Text_Reward2").GetComponent(typeof(SpriteText));
		RewardText3 = (SpriteText)GameObject.Find("Text_Reward3").GetComponent(typeof(SpriteText));
		LaserButton = (UIBtnChangePanel)GameObject.Find("Button_Laser").GetComponent(typeof(UIBtnChangePanel));
		BallButton = (UIBtnChangePanel)GameObject.Find("Button_Ball").GetComponent(typeof(UIBtnChangePanel));
	}
	
	public virtual void  Start()
	{
		// SetUpHUD seeds any missing keys and refreshes the bars before the minute tick starts
		// adding energy.
		ActionIn();
		SetUpHUD();
		InitializePersistantData();
	}
	
	public virtual void  Update()
	{
		DebugInput();
	}
	
	public virtual void  UpdateEnergy( int amount  )
	{
		// GetInt returns 0 for a missing key. The result is clamped to 0–100 and shown as a
		// fraction, so 73 energy sets the bar to 0.73.
		int newValue = PlayerPrefs.GetInt("PetEnergy") + amount;
		newValue = Mathf.Clamp(newValue,0,100);
		PlayerPrefs.SetInt("PetEnergy",newValue);
		EnergyBar.Value = newValue * 0.01f;
	}
	
	public virtual void  UpdateHealth( int amount  )
	{
		// Same clamp-and-store pattern as energy, on the PetHealth key.
		int newValue = PlayerPrefs.GetInt("PetHealth") + amount;
		newValue = Mathf.Clamp(newValue,0,100);
		PlayerPrefs.SetInt("PetHealth",newValue);
		HealthBar.Value = newValue * 0.01f;
	}
	
	public virtual void  UpdateExperience( int amount  )
	{
		// XP also stops at 100 and nothing here raises the level; PetLevel is only read for the
		// label, so adding 10 at 95 XP gives 100 at the same level.
		int newValue = PlayerPrefs.GetInt("PetXP") + amount;
		newValue = Mathf.Clamp(newValue,0,100);
		PlayerPrefs.SetInt("PetXP",newValue);
		ExperienceBar.Value = newValue * 0.01f;
		LevelNumber.Text = string.Empty + PlayerPrefs.GetInt("PetLevel");
	}
	
	public virtual void  UpdateCoins( int amount  )
	{
		int newValue = PlayerPrefs.GetInt("Coins") + amount;
		// Coins are capped at 9,999,999. The "0,0" format adds group separators and pads to two
		// digits, so 0 shows as "00" and 12345 as "12,345" (the separator follows the current
		// culture).
		newValue = Mathf.Clamp(newValue,0,9999999);
		PlayerPrefs.SetInt("Coins",newValue);
		CoinAmount.Text = string.Format("{0:0,0}",newValue);
	}
	
	public virtual void  UpdateCrystals( int amount  )
	{
		int newValue = PlayerPrefs.GetInt("Crystals") + amount;
		// Crystals are capped at 9999 and use the same format, so 1500 shows as "1,500".
		newValue = Mathf.Clamp(newValue,0,9999);
		PlayerPrefs.SetInt("Crystals",newValue);
		CrystalAmount.Text = string.Format("{0:0,0}",newValue);
	}
	
	public virtual void  LightOn()
	{
		// SendMessage calls a method of that name on the AR camera object's components; by default
		// Unity logs an error if none has one.
		ARCamera.SendMessage("LightOn");
	}
	
	public virtual void  FocusOn()
	{
		ARCamera.SendMessage("FocusOn");
	}
	
	public virtual void  ActionIn()
	{
		mainMenu.BringIn("Panel_Action");
	}
	
	public virtual void  SocialMicroIn()
	{
		MicroIn();
		SocialIn();
	}
	
	public virtual void  SocialMicroOut()
	{
		MicroOut();
		SocialOut();
	}
	
	public virtual void  ActivateCamera()
	{
		// Moves the HUD to the raised point before the camera panel is shown.
		HUDOut();
		CameraPanel.SetActiveRecursively(true);
	}
	
	public virtual void  ActivateSocial()
	{
		SocialPanel.SetActiveRecursively(true);
	}
	
	public virtual void  HUDIn()
	{
		// The reverse of HUDOut: the destination is HUDStart, the resting position captured in
		// Awake.
		AnimatePosition.Do(HUD
            , EZAnimation.ANIM_MODE.To
            , HUDEnd
            , HUDStart
            , EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Elastic)
            , 0f
            , 0f
            , null
            , null);
	}
	
	public virtual void  HUDOut()
	{
		AnimatePosition.Do(HUD
            , EZAnimation.ANIM_MODE.To
            , HUDStart
            , HUDEnd
            , EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Elastic)
            , 0f
            , 0f
            , null
            , null);
	}
	
	public virtual void  MicroIn()
	{
	}
	
	public virtual void  MicroOut()
	{
	}
	
	public virtual void  SocialIn()
	{
	}
	
	public virtual void  SocialOut()
	{
	}
	
	public virtual void  RewardIn()
	{
		mainMenu.BringIn("Panel_Reward");
	}
	
	public virtual void  ActivityOn()
	{
		ActivityPanel.SetActiveRecursively(true);
	}
	
	public virtual void  LaserOn()
	{
		LaserPanel.SetActiveRecursively(true);
	}
	
	public virtual void  ToyOn()
	{
		// Both buttons are disabled first and re-enabled one by one. With 20 energy and a
		// requirement of 25, that button stays off.
		LaserButton.controlIsEnabled = false;
		BallButton.controlIsEnabled = false;
		if(PlayerPrefs.GetInt("PetEnergy") >= XML_ActivityConfig.Data.LaserActivity.EnergyRequirement)
		{
			LaserButton.controlIsEnabled = true;
		}
		if(PlayerPrefs.GetInt("PetEnergy") >= XML_ActivityConfig.Data.BallActivity.EnergyRequirement)
		{
			BallButton.controlIsEnabled = true;
		}
	}
	
	public virtual void  CancelQuitActivity()
	{
		// Restores normal time after PauseActivity, then shows the toy panel for the current mode.
		// In any other mode no panel is brought in.
		Time.timeScale = 1;
		GameplayMode mode = PetController.Mode;
		if(mode == GameplayMode.Laser)
		{
			mainMenu.BringIn("Panel_Toy_Laser");
		}
		else
		if(mode == GameplayMode.Ball)
		{
			mainMenu.BringIn("Panel_Toy_Ball");
		}
	}
	
	public virtual void  QuitActivity()
	{
		Time.timeScale = 1;
	}
	
	public virtual void  PauseActivity()
	{
		// A timeScale of 0 halts physics and WaitForSeconds waits until CancelQuitActivity or
		// QuitActivity sets it back to 1.
		Time.timeScale = 0;
	}
	
	public virtual void  BallOn()
	{
		BallPanel.SetActiveRecursively(true);
	}
	
	public virtual void  FeedOn()
	{
		mainMenu.BringIn("Panel_Action");
	}
	
	public virtual void  PettingOn()
	{
		mainMenu.BringIn("Panel_Action");
	}
	
	public virtual void  InitializePersistantData()
	{
		// The first tick comes after 60 seconds, then one every 60 seconds, each adding 3 energy,
		// until this object is destroyed or the invoke is cancelled.
		InvokeRepeating("PersistantEnergy",60,60);
	}
	
	public virtual void  PersistantEnergy()
	{
		UpdateEnergy(3);
		print("Persistant Energy +3");
	}
	
	public virtual void  SetUpHUD()
	{
		// Every whole minute away counts, so 7 min away gives 7 * 3 = 21 energy.
		int minutesAway = (int)TimeMaster.difference.TotalMinutes;
		int energyGain = minutesAway * 3;
		// PetXP acts as the first-run marker. If it is absent, every stat is seeded (level 1, the
		// rest 0) before the Update calls below read them.
		if(!PlayerPrefs.HasKey("PetXP"))
		{
			PlayerPrefs.SetInt("PetXP",0);
			PlayerPrefs.SetInt("PetLevel",1);
			PlayerPrefs.SetInt("PetEnergy",0);
			PlayerPrefs.SetInt("PetHealth",0);
			PlayerPrefs.SetInt("Coins",0);
			PlayerPrefs.SetInt("Crystals",0);
		}
		// Going through UpdateEnergy clamps the away gain, so 2 hours away (360) still caps at
		// 100. The zero-amount calls only refresh each bar and label from stored values.
		UpdateEnergy(energyGain);
		UpdateHealth(0);
		UpdateExperience(0);
		UpdateCoins(0);
		UpdateCrystals(0);
	}
	
	public virtual void  DebugInput()
	{
		// Debug keys. Releasing c, v, e, h or x raises that stat (coins +100, crystals +10, the
		// others +5). Holding left shift writes 0 instead, then calls the Update method with 0 to
		// refresh the display.
		if(Input.GetKeyUp("c"))
		{
			if(Input.GetKey("left shift"))
			{
				PlayerPrefs.SetInt("Coins",0);
				UpdateCoins(0);
			}
			else
			{
				UpdateCoins(100);
			}
		}
		if(Input.GetKeyUp("v"))
		{
			if(Input.GetKey("left shift"))
			{
				PlayerPrefs.SetInt("Crystals",0);
				UpdateCrystals(0);
			}
			else
			{
				UpdateCrystals(10);
			}
		}
		if(Input.GetKeyUp("e"))
		{
			if(Input.GetKey("left shift"))
			{
				PlayerPrefs.SetInt("PetEnergy",0);
				UpdateEnergy(0);
			}
			else
			{
				UpdateEnergy(5);
			}
		}
		if(Input.GetKeyUp("h"))
		{
			if(Input.GetKey("left shift"))
			{
				PlayerPrefs.SetInt("PetHealth",0);
				UpdateHealth(0);
			}
			else
			{
				UpdateHealth(5);
			}
		}
		if(Input.GetKeyUp("x"))
		{
			if(Input.GetKey("left shift"))
			{
				PlayerPrefs.SetInt("PetXP",0);
				UpdateExperience(0);
			}
			else
			{
				UpdateExperience(5);
			}
		}
	}
	
	public virtual void  Main()
	{
	}
}
