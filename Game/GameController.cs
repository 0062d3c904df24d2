/*
 * Turns screen taps into targets for the player's pet and relays game messages to the mini-games.
 * Each frame while the player is active, Update first casts a ray from the GUI camera so that taps
 * on the interface are swallowed. It then casts a world ray from the AR camera or the main camera
 * and branches on the hit object's tag to select, collect, attack or walk. The results go into the
 * static PetTarget fields, the shared Pointer marker and LastSelected, which the teleport, gate
 * and targeting methods also reset. The player2 methods parse '|'-separated strings and steer a
 * second pet through Player2Controller and PointerP2.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Chooses which camera Update casts its world ray from. Start and _GateOut set it to false,
	/// and _GateIn sets it to true.
	/// </summary>
	public static bool ARMode = false;
	/// <summary>
	/// Indexed by CharacterNumber. The first accepted world tap instantiates one pointer from this
	/// array, and that pointer is reused after that.
	/// </summary>
	public Transform[] PointerMesh;

	/// <summary>
	/// Mask for the world ray, which reaches 500 units. layerMaskGUI masks the GUI ray, which
	/// reaches only 50.
	/// </summary>
	public LayerMask layerMask;
	public LayerMask layerMaskGUI;
	public Transform TextCoin;
	public Transform TextAkodomite;
	public GameObject CleaningGame;
	public GameObject TrainingGame;
	
	public GameObject FeedingGame;
	
	public Camera ARCam;
	public Camera GUICam;
	
	public AudioSource IndicatorSound;
	public AudioSource CoinSound;
	public AudioSource GemSound;
	
	/// <summary>
	/// Set to 2 by TrackOn and to 1 by TrackOff. Nothing else in this class reads it.
	/// </summary>
	public static int ARTrackMod = 1;
	public static GameObject Pet;
	public static int CharacterNumber;

	private GameObject GameGUI;
	private Camera MainCam;
	/// <summary>
	/// Stays null until a world ray first hits something on layerMask. Update creates it before its
	/// switch, so the switch cases can use it directly.
	/// </summary>
	private Transform Pointer;
	/// <summary>
	/// Lets Update ignore every frame of a held press that stays on the same object. Ground taps,
	/// teleports and gate messages clear it.
	/// </summary>
	private GameObject LastSelected;
	
	private EnemyController EnemyControllerObj;
	
	public static bool Multiplayer = false;
	/// <summary>
	/// Set to true by TargetEnemy and AssignNewTarget. Cleared by a tap on a Destructable or by an
	/// accepted ground tap.
	/// </summary>
	public static bool EnemyOn = false;
	
	/// <summary>
	/// Gates all tap handling in Update. _LevelStart sets it to true; _LevelFinish and _PlayerDeath
	/// set it to false.
	/// </summary>
	public static bool PlayerActive = false;
	
	public static bool FPS = false;
	
	private GameObject PetP2 = null;
	private Transform PointerP2 = null;
	private PetMultiplayerController Player2Controller = null;
	private float syncTimer = 0;
	/// <summary>
	/// Ground taps before this time are ignored. A pickup moves it 0.3 s ahead, so a held press
	/// that grabbed an item does not also send the pet across the ground. For example, a pickup at
	/// 10.0 blocks ground taps until 10.3.
	/// </summary>
	private float NextGroundTouch;
	
	
	public void Awake()
	{
		Application.targetFrameRate = 60;
	}
	
	public void Start()
	{		
		GameGUI        = GameObject.Find("GUI");
		Pet       	  = GameObject.Find("Player");
		MainCam      = GameObject.Find("Main Camera").GetComponent<Camera>();
		
		ARMode = false;
				
		// Starting at the current time means ground taps are accepted from the first frame.
		NextGroundTouch = Time.time;
		
		TurnOnMiniGames();
		
		// PlayerPrefs.GetInt returns 0 when the key is absent, so PointerMesh[0] is the default
		// pointer. The stored value must be a valid index into PointerMesh.
		CharacterNumber = PlayerPrefs.GetInt("Character");
		
		Messenger.use.Listen("gameplay", this);
	}
	
	public void PlayerResetAR(Transform trans)
	{
		Pet.transform.LookAt(trans.position);
		PetTarget.MoveToTargetPosition = trans.position;
	}
	
	public void TrackOn()
	{
		ARTrackMod = 2;
	}
	
	public void TrackOff()
	{
		ARTrackMod = 1;
	}
	
	public void TurnOnMiniGames()
	{
		CleaningGame.active = true;
		TrainingGame.active = true;
		FeedingGame.active = true;
		
	}
	
	/// <summary>
	/// Returns to normal mode and clears the target. The pointer is detached so it no longer
	/// follows the old target.
	/// </summary>
	public void _Teleport(MessageTeleport msg)
	{
		print ("---Controller Teleport---");
		PetController.Mode = GameplayMode.Normal;
		
		if (Pointer != null)
			Pointer.parent = null;
		
		if (Pointer != null)
		{
			Pointer.position = Pet.transform.position;
			// With no parent, localPosition equals the world position, so this raises the pointer
			// 0.25 units straight up above the pet.
			Pointer.localPosition += (Vector3.up * 0.25f);
		}
				
		PetTarget.TargetObject = null;
		LastSelected = null;
		PetTarget.TargetBounds = 0;
	}
	
	public void _LevelStart(MessageLevelStart msg)
	{
		PlayerActive = true;
	}
	
	public void _LevelFinish(MessageLevelFinish msg)
	{
		PlayerActive = false;
		// Deactivates the pet together with all of its children.
		Pet.SetActiveRecursively(false);
	}
	
	public void _PlayerDeath(MessagePlayerDeath msg)
	{
		PlayerActive = false;
	}
	
	public void _GateIn(MessageGateIn msg)
	{
		print("---MessageGateIn---");
		PetTarget.TargetObject = null;
		LastSelected = null;
		PetTarget.TargetBounds = 0;
		// Clears the same target fields as _Teleport. Later rays in Update then come from ARCam.
		ARMode = true;
	}
	
	public void _GateOut (MessageGateOut msg) 
	{
		print("---MessageGateOut---");
		PetTarget.TargetObject = null;
		LastSelected = null;
		PetTarget.TargetBounds = 0;
		ARMode = false;
	}
	
	public void _CleanOn(MessageCleanOn msg)
	{
		print("---MessageCleanOn---");
		// BroadcastMessage calls StartActivity on every component of the object and of its
		// children. _TrainOn and _FeedOn do the same for their own games.
		CleaningGame.BroadcastMessage("StartActivity");
	}

	public void _TrainOn(MessageTrainOn msg)
	{
		print("---MessageTrainOn---");
		TrainingGame.BroadcastMessage("StartActivity");
	}
	
	public void _FeedOn(MessageFeedOn msg)
	{
		print("---MessageFeedOn---");
		FeedingGame.BroadcastMessage("StartActivity");
	}

	public void Update()
	{
		if (!PlayerActive)
			return;
			
		// The GUI check runs before any world ray. A held press that hits the interface within 50
		// units ends the frame, so tapping a button never moves the pet.
		Ray rayGUI = GUICam.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitGUI; 
		
		// GetButton and GetMouseButton stay true on every frame of a hold, so this block runs
		// repeatedly and not once per press.
		if( Input.GetButton("Fire1") || Input.GetMouseButton (0) )
		{
			Debug.DrawRay(rayGUI.origin, rayGUI.direction * 50, Color.red);
			if (Physics.Raycast (rayGUI.origin, rayGUI.direction, out hitGUI, 50, layerMaskGUI)) 
			{
				return;
			}
		}

	
		Ray ray;
		if (ARMode == true)
			ray = ARCam.ScreenPointToRay (Input.mousePosition);
		else
			ray = MainCam.ScreenPointToRay (Input.mousePosition);
			
		RaycastHit hit; 
				
		if( Input.GetButton("Fire1") || Input.GetMouseButton (0) )
		{
			if (Physics.Raycast (ray.origin, ray.direction, out hit, 500, layerMask)) 
			{				
				// Stops a held press from reselecting the same object every frame. No sounds
				// replay and no materials switch again.
				if (LastSelected == hit.transform.gameObject)
					return;
				
				string HitTag = hit.transform.gameObject.tag;
				
				PetController.Mode = GameplayMode.Normal;
				// Only a tap that takes a new target clears the enemy flag: a pickup, an interactive
				// object or the targeted enemy itself leaves an enemy on.
				if (HitTag == "Destructable" || (HitTag == "Ground" && Time.time >= NextGroundTouch))
					EnemyOn = false;

				// Created at the pet's position, using the mesh chosen for the current character.
				if (Pointer == null)
					Pointer = (Transform)Instantiate(PointerMesh[CharacterNumber], Pet.transform.position, Quaternion.identity);

				switch (HitTag)
				{
					case "Destructable":
						new MessageNewTarget();
						PetTarget.LookAtTarget = hit.transform.position;

						Pet.transform.LookAt(hit.transform.position);
						PetTarget.TargetObject = hit.transform.gameObject;
						
						// Detached first so the world position below is set cleanly. Reparenting
						// then keeps that world position, and the marker follows the object from
						// then on.
						Pointer.parent = null;
						
						PetTarget.MoveToTargetPosition = hit.point;
	
						// Each play takes the saved sound setting, e.g. SoundVolume 0.5 plays at 0.5.
						IndicatorSound.volume = PlayerPrefs.GetFloat("SoundVolume");
						IndicatorSound.Play();
						
						Pointer.position = hit.transform.position;
						Pointer.parent = PetTarget.TargetObject.transform;
						// The marker is scaled to the object's renderer width along x. Indicator
						// receives that width as NewSize before ChangeSize runs.
						PetTarget.TargetBounds = PetTarget.TargetObject.renderer.bounds.size.x;

						Pointer.GetComponent<Indicator>().NewSize = PetTarget.TargetBounds;
						Pointer.SendMessage("ChangeSize");

						hit.transform.gameObject.BroadcastMessage("SwitchSelectedMaterial");
						LastSelected = hit.transform.gameObject;
						break;
			
					case "Enemy":
						new MessageNewTarget();
						TargetEnemy(hit.transform.gameObject);
						break;
						
					case "Interactive":
						new MessageNewTarget();
						hit.transform.gameObject.SendMessage("TouchObject");
	
						IndicatorSound.volume = PlayerPrefs.GetFloat("SoundVolume");
						IndicatorSound.Play();
					
						LastSelected = hit.transform.gameObject;
						break;
					
					case "PickUp":
						new MessageNewTarget();
						hit.transform.gameObject.SendMessage("FlashObjectMaterial");
						hit.transform.gameObject.SendMessage("PickUpSelected");
						
						// These checks match the "(Clone)" suffix that Unity adds to instantiated
						// copies. A pickup with any other name gets the flash and PickUpSelected
						// messages but no award.
						if (hit.transform.name == "Coin(Clone)")
						{
							// Integer Random.Range excludes its maximum. For example,
							// Coins_MinRandom 5 and Coins_MaxRandom 10 give 5 to 9. If both keys
							// are missing, both read 0 and the award is 0.
							int rand = Random.Range(PlayerPrefs.GetInt("Coins_MinRandom"), PlayerPrefs.GetInt("Coins_MaxRandom"));
							MessageAward messageAward = new MessageAward(rand, Award.Coin, "", "");  
							
							CoinSound.volume = PlayerPrefs.GetFloat("SoundVolume");
							CoinSound.Play();
	
							// The floating label spawns 2 units above the pickup and reads, for
							// example, "+7".
							var textobj = (Transform)Instantiate(TextCoin, hit.transform.position, Quaternion.identity);
							var newY = textobj.transform.position.y+2;
							var newPos = textobj.transform.position;
							newPos.y = newY;
							textobj.transform.position = newPos;
							
							textobj.SendMessage("SetTextAmount", "+"+rand);
						}
						
						if (hit.transform.name == "Akodomite(Clone)")
						{
							int rand = Random.Range(PlayerPrefs.GetInt("Akodomite_MinRandom"), PlayerPrefs.GetInt("Akodomite_MaxRandom"));
							MessageAward messageAward = new MessageAward(rand, Award.Akodomite, "", "");
							
							GemSound.volume = PlayerPrefs.GetFloat("SoundVolume");
							GemSound.Play();
							
							var textobj = (Transform)Instantiate(TextAkodomite, hit.transform.position, Quaternion.identity);
							var newY = textobj.transform.position.y+2;
							var newPos = textobj.transform.position;
							newPos.y = newY;
							textobj.transform.position = newPos;

							textobj.SendMessage("SetTextAmount", "+"+rand);
						}
						
						if (hit.transform.name == "HealOrb(Clone)")
						{
							GemSound.volume = PlayerPrefs.GetFloat("SoundVolume");
							GemSound.Play();
							
							int healAmount = Random.Range(PlayerPrefs.GetInt("Health_MinRandom"), PlayerPrefs.GetInt("Health_MaxRandom"));
							Pet.SendMessage("Heal", healAmount);
						}
						
						if (hit.transform.name == "Key(Clone)")
						{
							GemSound.volume = PlayerPrefs.GetFloat("SoundVolume");
							GemSound.Play();
							
							Pet.SendMessage("AquireKey");
						}
						
						LastSelected = hit.transform.gameObject;

						NextGroundTouch = Time.time + 0.3f;
						break;
					
					case "Ground":
					
						// Leaving Update here, rather than breaking, also skips the target reset
						// below while the pickup window is open.
						if (Time.time < NextGroundTouch)
							return;
					
						PetTarget.LookAtTarget = hit.transform.position;
						
						PetController.Mode = GameplayMode.Normal;
						Pointer.parent = null;
						
						PetTarget.MoveToTargetPosition = hit.point;
						Pointer.position = hit.point;
						// The marker's up axis is turned to the surface normal. The 0.25 lift that
						// follows is in world space, straight up, because the pointer has no
						// parent.
						Pointer.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
						Pointer.localPosition += (Vector3.up * 0.25f);
						
						PetTarget.TargetObject = null;
						LastSelected = null;
						PetTarget.TargetBounds = 0;
						break;
				}

			}
		}
	}
	
	/// <summary>
	/// Aims the pet at an enemy tapped in Update and records it as the target. The pointer is
	/// shrunk to a third of the enemy's renderer width, so a width of 3 gives bounds of 1. This
	/// relies on Pointer already existing, which Update guarantees before it calls here. It also
	/// requires an EnemyController on the enemy.
	/// </summary>
	public void TargetEnemy(GameObject Enemy)
	{
		//reject if target is the same
		if (PetTarget.TargetObject == Enemy)
			return;
		
		PetTarget.LookAtTarget = Enemy.transform.position;
		
		Pet.transform.LookAt(Enemy.transform.position);
		PetTarget.TargetObject = Enemy;
		
		EnemyControllerObj = PetTarget.TargetObject.GetComponent<EnemyController>();

		EnemyOn = true;
		
		PetTarget.MoveToTargetPosition = Enemy.transform.position;
		
		
		IndicatorSound.volume = PlayerPrefs.GetFloat("SoundVolume");
		IndicatorSound.Play();

		// The label is built as "Level " plus the level, for example "Level 3". The health value
		// passed is HitPoints divided by TotalHitPoints.
		new MessageEnemyOn(EnemyControllerObj.EnemyName, "Level "+EnemyControllerObj.EnemyLevel, (EnemyControllerObj.HitPoints/EnemyControllerObj.TotalHitPoints));
	
		Pointer.position = Enemy.transform.position;
		Pointer.parent = PetTarget.TargetObject.transform;
		PetTarget.TargetBounds = PetTarget.TargetObject.GetComponent<EnemyController>().RendererObj.bounds.size.x/3;
		
		Pointer.GetComponent<Indicator>().NewSize = PetTarget.TargetBounds;
		Pointer.SendMessage("ChangeSize");
		
		Enemy.BroadcastMessage("SwitchSelectedMaterial");
		LastSelected = Enemy;
	}
	
	/// <summary>
	/// Eases obj's scale from ScaleStart to ScaleEnd with a square ease-out curve, passing 0.75f
	/// and 0f as the timing arguments.
	/// </summary>
	public void AnimateScaleObject(GameObject obj, Vector3 ScaleStart, Vector3 ScaleEnd) 
	{
		AnimateScale.Do(obj, 
		 				EZAnimation.ANIM_MODE.To, ScaleStart, 
						ScaleEnd, 
						EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.SquareEaseOut), 0.75f, 0f, null, null);
	}
	
	/// <summary>
	/// Targets an enemy chosen outside the tap handling. It differs from TargetEnemy in several
	/// ways: it also skips the object last selected, it keeps the current move position, and it
	/// moves the pointer only if one already exists.
	/// </summary>
	public void AssignNewTarget(GameObject newTarget)
	{			
		if (LastSelected == newTarget)
			return;
			
		if (PetTarget.TargetObject == newTarget)
			return;
		
		PetController.Mode = GameplayMode.Normal;
		
		PetTarget.LookAtTarget = newTarget.transform.position;

		Pet.transform.LookAt(newTarget.transform.position);
			
		PetTarget.TargetObject = newTarget.transform.gameObject;
		
		EnemyControllerObj = PetTarget.TargetObject.GetComponent<EnemyController>();

		EnemyOn = true;
		
		IndicatorSound.volume = PlayerPrefs.GetFloat("SoundVolume");
		IndicatorSound.Play();

		new MessageEnemyOn(EnemyControllerObj.EnemyName, "Level "+EnemyControllerObj.EnemyLevel, (EnemyControllerObj.HitPoints/EnemyControllerObj.TotalHitPoints));

		PetTarget.TargetBounds = PetTarget.TargetObject.GetComponent<EnemyController>().RendererObj.bounds.size.x/3;

		if (Pointer != null)
		{
			Pointer.position = newTarget.transform.position;
			Pointer.parent = PetTarget.TargetObject.transform;
			Pointer.GetComponent<Indicator>().NewSize = PetTarget.TargetBounds;
		
			Pointer.SendMessage("ChangeSize");
		}
		
		newTarget.BroadcastMessage("SwitchSelectedMaterial");
		LastSelected = newTarget;
	}
	
	public void Player2AssignedNewTarget(string targetName)
	{
		
		Debug.Log("P2 Assigned New Target: "+targetName);
		
		// The target is looked up by name, so the name must match a live object exactly. A name
		// that matches nothing leaves player 2 unchanged.
		GameObject target = GameObject.Find(targetName);
		
		if (target == null)
			return;
		
		Player2Controller.Mode = GameplayMode.Normal;

		Player2Controller.LookAtTarget = target.transform.position;
		PetP2.transform.LookAt(target.transform.position);
		Player2Controller.TargetObject = target;
		
		Player2Controller.MoveToTargetPosition = target.transform.position;
		PointerP2.position = target.transform.position;
		PointerP2.parent = Player2Controller.TargetObject.transform;
		// Uses the same third-of-width sizing as the local enemy targeting, so the target needs an
		// EnemyController.
		Player2Controller.TargetBounds = Player2Controller.TargetObject.GetComponent<EnemyController>().RendererObj.bounds.size.x/3;
		PointerP2.GetComponent<Indicator>().NewSize = Player2Controller.TargetBounds;
		PointerP2.SendMessage("ChangeSize");
		
		target.BroadcastMessage("FlashObjectMaterial");
	}
	
	public void player2Sync(string parameters)
	{
		// The payload is "x|y|z", the numbers with a decimal point whatever the device's language.
		var sync = parameters.Split('|');
		Vector3 pos = new Vector3();
		
		// A payload with the wrong field count is logged and the pet stays where it is.
		if (sync.Length != 3)
			Debug.Log("ERROR>> Adventure.Player2Sync: Did not receieve enough params");
		else
		{
			// InvariantCulture keeps the decimal point fixed. For example, "1.5|0|-2.25" places
			// the pet at (1.5, 0, -2.25).
			pos.x = float.Parse(sync[0], System.Globalization.CultureInfo.InvariantCulture);
			pos.y = float.Parse(sync[1], System.Globalization.CultureInfo.InvariantCulture);
			pos.z = float.Parse(sync[2], System.Globalization.CultureInfo.InvariantCulture);

			PetP2.transform.position = pos;
		}	
	}
	
	/// <summary>
	/// Replays a tap made by player 2. The eight fields are the pet's position x, y, z, the tapped
	/// tag, the tapped point x, y, z and the object name, for example "0|0|0|Ground|4|0|3|Terrain".
	/// </summary>
	public void player2Action(string parameters)
	{
		var sync = parameters.Split('|');
		Vector3 pos = new Vector3();
		Vector3 look = new Vector3();
		string clickedObject = null;
		string objName = null;
		float offset = 8;
		
		if (sync.Length != 8)
			Debug.Log("ERROR>> Adventure.player2Action: Did not receieve enough params");
		else
		{
			pos.x = float.Parse(sync[0], System.Globalization.CultureInfo.InvariantCulture);
			pos.y = float.Parse(sync[1], System.Globalization.CultureInfo.InvariantCulture);
			pos.z = float.Parse(sync[2], System.Globalization.CultureInfo.InvariantCulture);
			
			clickedObject = sync[3];
			
			look.x = float.Parse(sync[4], System.Globalization.CultureInfo.InvariantCulture);
			look.y = float.Parse(sync[5], System.Globalization.CultureInfo.InvariantCulture);
			look.z = float.Parse(sync[6], System.Globalization.CultureInfo.InvariantCulture);
			
			objName = sync[7];

			// The pet is snapped only when it has drifted more than 8 units. At 10 units away it
			// jumps; at 5 it is left to move on its own.
			if (Vector3.Distance(PetP2.transform.position, pos) > offset)
			{
				PetP2.transform.position = pos;
			}
			
			Player2Controller.LookAtTarget = look;
			Player2Controller.Mode = GameplayMode.Normal;
					
			switch (clickedObject)
			{
				case "Player":
					
				break;	
			
				case "Destructable":
					Player2Controller.LookAtTarget = look;
					// The look point is raised 2 units above the tapped point. The Ground case
					// does the same.
					Player2Controller.LookAtTarget.y = Player2Controller.LookAtTarget.y + 2;
					
					// A name missing here (the object already gone) leaves player 2's pet walking
					// to the tapped point.
					Player2Controller.TargetObject = GameObject.Find(objName);
					Player2Controller.MoveToTargetPosition = look;
					if (Player2Controller.TargetObject == null) break;

					PointerP2.position = look;
					PointerP2.parent = Player2Controller.TargetObject.transform;
					// Destructables are sized to their full renderer width, while enemies below
					// use a third of theirs, as in the local tap handling.
					Player2Controller.TargetBounds = Player2Controller.TargetObject.renderer.bounds.size.x;
					PointerP2.GetComponent<Indicator>().NewSize = Player2Controller.TargetBounds;
					
					PointerP2.SendMessage("ChangeSize");
					Player2Controller.TargetObject.BroadcastMessage("FlashObjectMaterial");
				break;
					
				case "Enemy":
					PetP2.transform.LookAt(look);
					
					Player2Controller.TargetObject = GameObject.Find(objName);
					Player2Controller.MoveToTargetPosition = look;
					if (Player2Controller.TargetObject == null) break;

					PointerP2.position = look;
					PointerP2.parent = Player2Controller.TargetObject.transform;
					Player2Controller.TargetBounds = Player2Controller.TargetObject.GetComponent<EnemyController>().RendererObj.bounds.size.x/3;
					PointerP2.GetComponent<Indicator>().NewSize = Player2Controller.TargetBounds;
					PointerP2.SendMessage("ChangeSize");

					Player2Controller.TargetObject.BroadcastMessage("FlashObjectMaterial");
				break;
				
				case "PickUp":
				break;
				
				case "Ground":
					
					Player2Controller.Mode = GameplayMode.Normal;
					PointerP2.parent = null;
					
					Player2Controller.MoveToTargetPosition = look;
					Player2Controller.LookAtTarget = look;
					
					Player2Controller.LookAtTarget.y = Player2Controller.LookAtTarget.y + 2;
					
					PointerP2.position = look;
					PointerP2.SendMessage("ChangeSize");
					Player2Controller.TargetObject = null;
					Player2Controller.TargetBounds = 0;
				break;
			}
		
			// Runs for every tag, including Player and PickUp. In those cases the pet just looks
			// at the received point.
			PetP2.SendMessage("ChangeLookAtTransform", Player2Controller.LookAtTarget);	
		}
	}
}
