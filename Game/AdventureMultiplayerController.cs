/*
 * Turns Fire1 or left-button presses in the middle band of the screen into actions for the local
 * pet, and mirrors them to a partner device through GameKitBinding.sendData while applying the
 * partner's actions to the second pet. Update raycasts the press, sends an eight-field message,
 * then acts on the hit object's tag: target it, touch it, collect it or walk to the ground point.
 * player2Action parses that message and repeats the targeting for PetP2 and PointerP2.
 * AssignNewTarget likewise sends the target's name under "Player2AssignedNewTarget", the method
 * here that applies it to the second pet. Start must run first, since every other method uses the
 * objects it looks up and the pointers it creates.
 */
using System;
using UnityEngine;

[Serializable]
public class AdventureMultiplayerController : MonoBehaviour
{
	/// <summary>
	/// Prefab cloned twice in Start, once for each pet, to mark that pet's current target.
	/// </summary>
	public Transform PointerMesh;
	/// <summary>
	/// Limits which layers the selection raycast in Update can hit.
	/// </summary>
	public LayerMask layerMask;
	/// <summary>
	/// Spawned two units above a collected coin to show how many coins were gained.
	/// </summary>
	public Transform TextCoin;
	public Transform TextAkodomite;
	public Transform Projectile;
	private GameObject AdventureGUI;
	private Camera MainCam;
	private GameObject Pet;
	private GameObject PetP2;
	private AudioSource Sound;
	private GameObject EnemyHUD;
	private UISlider EnemyMeter;
	private SpriteText EnemyInfoText;
	private SpriteText EnemyLevelText;
	private Transform Pointer;
	private Transform PointerP2;
	private Vector3 normalDir;
	private Vector3 lookAt;
	/// <summary>
	/// Holds the object last targeted; pressing it again makes Update return before sending, acting
	/// or playing a sound, and a Ground press clears it so the same object can be chosen anew.
	/// </summary>
	private GameObject LastSelected;
	/// <summary>
	/// Set whenever an enemy is chosen here; Update reads it every frame to fill the enemy meter.
	/// </summary>
	private EnemyControllerMP EnemyControllerObj;
	private PetMultiplayerController Player2Controller;

    public AdventureMultiplayerController()
    {
    }
    
	public virtual void Start()
	{
		AdventureGUI = GameObject.Find("AdventureUI");
		Pet = GameObject.Find("Player");
		PetP2 = GameObject.Find("Player2");
		Sound = (AudioSource)GameObject.Find("Sound_Objects").GetComponent(typeof(AudioSource));
		EnemyHUD = GameObject.Find("Enemy HUD");
		EnemyMeter = (UISlider)GameObject.Find("Slider_Enemy").GetComponent(typeof(UISlider));
		EnemyInfoText = (SpriteText)GameObject.Find("Text_EnemyInfo").GetComponent(typeof(SpriteText));
		EnemyLevelText = (SpriteText)GameObject.Find("Text_EnemyLevel").GetComponent(typeof(SpriteText));
		MainCam = (Camera)GameObject.Find("Main Camera").GetComponent(typeof(Camera));
		// Each pointer starts on its own pet, and its Indicator is told which pet it belongs to.
		Pointer = (Transform)UnityEngine.Object.Instantiate(PointerMesh, Pet.transform.position, Quaternion.identity);
		((Indicator)Pointer.GetComponent(typeof(Indicator))).Pet = Pet;
		
		PointerP2 = (Transform)UnityEngine.Object.Instantiate(PointerMesh, PetP2.transform.position, Quaternion.identity);
		((Indicator)PointerP2.GetComponent(typeof(Indicator))).Pet = PetP2;
		Player2Controller = (PetMultiplayerController)PetP2.GetComponent(typeof(PetMultiplayerController));
		
		// The enemy HUD stays hidden until an enemy is chosen.
		EnemyHUD.SetActiveRecursively(false);
	}

	public virtual void Update()
	{
		if (PetTarget.TargetObject != null)
		{
			if (PetTarget.TargetObject.CompareTag("Enemy"))
			{
				// Fills the meter with the enemy's share of hit points left, using the controller
				// stored when that enemy was chosen.
				EnemyMeter.Value = EnemyControllerObj.HitPoints / EnemyControllerObj.TotalHitPoints;
			}
		}
		else
		{
			// With no target at all, the HUD is hidden again every frame.
			EnemyHUD.SetActiveRecursively(false);
		}

		if ((Input.GetButton("Fire1") || Input.GetMouseButton(0)))
		{
			// Pointer x as a fraction of screen width; on a 1000-pixel-wide screen a press at x =
			// 80 gives 0.08 and is ignored, so only the middle 80 percent of the width selects
			// anything.
			float screenX = Input.mousePosition.x * 1 / Screen.width;
			float screenY = Input.mousePosition.y * 1 / Screen.height;
			if (screenX >= 0.1f && screenX <= 0.9f)
			{
				Ray ray = MainCam.ScreenPointToRay(Input.mousePosition);
				RaycastHit raycastHit = default(RaycastHit);
				Debug.DrawRay(ray.origin, ray.direction * 500, Color.green);
				// Only hits within 500 units on the masked layers count.
				if (Physics.Raycast(ray.origin, ray.direction, out raycastHit, 500, layerMask))
				{
					if (LastSelected == raycastHit.transform.gameObject)
					{
						return;
					}
					string tag = raycastHit.transform.gameObject.tag;
					// The wire format is eight '|'-separated fields: pet x, y, z, then tag, then
					// hit point x, y, z, then object name, the numbers with a decimal point whatever
					// the device's language. player2Action rejects any other count, so a name
					// containing '|' breaks the message.
					string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}", Pet.transform.position.x, Pet.transform.position.y, Pet.transform.position.z, tag, raycastHit.point.x, raycastHit.point.y, raycastHit.point.z, raycastHit.transform.gameObject.name);
                    // The message goes out for every tag, before local handling, so the partner
                    // sees Player and Interactive presses too.
                    GameKitBinding.sendData("Adventure", "player2Action", message, true);
					// Default look target; the Ground branch replaces it with a raised point.
					PetTarget.LookAtTarget = raycastHit.transform.position;
					PetController.Mode = GameplayMode.Normal;
					string selectedTag = tag;
					if (selectedTag == "Player")
					{
					}
					else if (selectedTag == "Destructable")
					{
						Pet.transform.LookAt(raycastHit.transform.position);
						PetTarget.TargetObject = raycastHit.transform.gameObject;
						// The pointer is detached before it moves, so it no longer follows the
						// previous target.
						Pointer.parent = null;
						PetTarget.MoveToTargetPosition = raycastHit.point;
						Pointer.position = raycastHit.transform.position;
						Pointer.parent = PetTarget.TargetObject.transform;
						// A destructable uses its full renderer width as the target size, while an
						// enemy uses a third of its width.
						PetTarget.TargetBounds = PetTarget.TargetObject.renderer.bounds.size.x;
						((Indicator)Pointer.GetComponent(typeof(Indicator))).NewSize = PetTarget.TargetBounds;
						Pointer.SendMessage("ChangeSize");
						raycastHit.transform.gameObject.BroadcastMessage("SwitchSelectedMaterial");
						LastSelected = raycastHit.transform.gameObject;
					}
					else if (selectedTag == "Enemy")
					{
						Pet.transform.LookAt(raycastHit.transform.position);
						PetTarget.TargetObject = raycastHit.transform.gameObject;
						EnemyControllerObj = (EnemyControllerMP)PetTarget.TargetObject.GetComponent(typeof(EnemyControllerMP));
						EnemyHUD.SetActiveRecursively(true);
						EnemyInfoText.Text = EnemyControllerObj.EnemyName;
						EnemyLevelText.Text = EnemyControllerObj.EnemyLevel;
						PetTarget.MoveToTargetPosition = raycastHit.point;
						Pointer.position = raycastHit.transform.position;
						Pointer.parent = PetTarget.TargetObject.transform;
						PetTarget.TargetBounds = ((EnemyControllerMP)PetTarget.TargetObject.GetComponent(typeof(EnemyControllerMP))).RendererObj.bounds.size.x / 3;
						((Indicator)Pointer.GetComponent(typeof(Indicator))).NewSize = PetTarget.TargetBounds;
						Pointer.SendMessage("ChangeSize");
						raycastHit.transform.gameObject.BroadcastMessage("SwitchSelectedMaterial");
						LastSelected = raycastHit.transform.gameObject;
					}
					else if (selectedTag == "Interactive")
					{
						// Touching runs only on this device; player2Action has no Interactive
						// branch.
						raycastHit.transform.gameObject.SendMessage("TouchObject");
					}
					else if (selectedTag == "PickUp")
					{
						raycastHit.transform.gameObject.SendMessage("FlashObjectMaterial");
						raycastHit.transform.gameObject.SendMessage("PickUpSelected");
						// Names are compared with the "(Clone)" suffix, so only spawned copies of
						// the prefab match.
						if (raycastHit.transform.name == "Coin(Clone)")
						{
							// The coin balance is stored in PlayerPrefs, so it lasts beyond this
							// scene.
							int coins = PlayerPrefs.GetInt("Coins");
							// The upper bound of the integer Range is excluded, so 5 to 15 coins
							// are added.
							int coinAmount = UnityEngine.Random.Range(5, 16);
							coins += coinAmount;
							PlayerPrefs.SetInt("Coins", coins);
							AdventureGUI.SendMessage("UpdateCoins", coins);
							Transform coinText = (Transform)UnityEngine.Object.Instantiate(TextCoin, raycastHit.transform.position, Quaternion.identity);
							Vector3 coinTextPosition = coinText.position;
							// The floating text appears two units above the pickup.
							coinTextPosition.y = coinTextPosition.y + 2;
							coinText.position = coinTextPosition;
							coinText.SendMessage("SetTextAmount", "+" + coinAmount);
						}
						if (raycastHit.transform.name == "Akodomite(Clone)")
						{
							int akodomite = PlayerPrefs.GetInt("Akodomite");
							// Adds 1 to 3 akodomite, with the upper bound excluded.
							int akodomiteAmount = UnityEngine.Random.Range(1, 4);
							akodomite += akodomiteAmount;
							PlayerPrefs.SetInt("Akodomite", akodomite);
							AdventureGUI.SendMessage("UpdateAkodomite", akodomite);
							Transform akodomiteText = (Transform)UnityEngine.Object.Instantiate(TextAkodomite, raycastHit.transform.position, Quaternion.identity);
							Vector3 akodomiteTextPosition = akodomiteText.position;
							akodomiteTextPosition.y = akodomiteTextPosition.y + 2;
							akodomiteText.position = akodomiteTextPosition;
							akodomiteText.SendMessage("SetTextAmount", "+" + akodomiteAmount);
						}
						if (raycastHit.transform.name == "HealOrb(Clone)")
						{
							// Heals by 5 to 19, again with the upper bound excluded.
							Pet.SendMessage("Heal", UnityEngine.Random.Range(5, 20));
						}
					}
					else if (selectedTag == "Ground")
					{
						PetController.Mode = GameplayMode.Normal;
						Pointer.parent = null;
						PetTarget.MoveToTargetPosition = raycastHit.point;
						lookAt = raycastHit.point;
						// The pet looks at a point two units above the ground it walks to.
						lookAt.y = lookAt.y + 2;
						PetTarget.LookAtTarget = lookAt;
						Pointer.position = raycastHit.point;
						Pointer.SendMessage("ChangeSize");
						// Clearing the target also lets Update hide the enemy HUD on the next
						// frame.
						PetTarget.TargetObject = null;
						LastSelected = null;
						PetTarget.TargetBounds = 0;
					}
					Pet.SendMessage("ChangeLookAtTransform", PetTarget.LookAtTarget);
					// Played for every hit that passed the LastSelected check, whatever its tag.
					Sound.PlayOneShot(Sound.clip);
				}
			}
		}
	}
	
	/// <summary>
	/// Selects newTarget for the local pet, which needs an EnemyControllerMP for the HUD and size,
	/// and sends only its name to the partner.
	/// </summary>
	public virtual void AssignNewTarget(GameObject newTarget)
	{
	    GameKitBinding.sendData("Adventure", "Player2AssignedNewTarget", newTarget.name, false);
		PetController.Mode = GameplayMode.Normal;
		PetTarget.LookAtTarget = newTarget.transform.position;
		Pet.transform.LookAt(newTarget.transform.position);
		PetTarget.TargetObject = newTarget;
		EnemyControllerObj = (EnemyControllerMP)newTarget.GetComponent(typeof(EnemyControllerMP));
		EnemyHUD.SetActiveRecursively(true);
		EnemyInfoText.Text = EnemyControllerObj.EnemyName;
		EnemyLevelText.Text = EnemyControllerObj.EnemyLevel;
		PetTarget.MoveToTargetPosition = newTarget.transform.position;
		Pointer.position = newTarget.transform.position;
		Pointer.parent = PetTarget.TargetObject.transform;
		PetTarget.TargetBounds = ((EnemyControllerMP)PetTarget.TargetObject.GetComponent(typeof(EnemyControllerMP))).RendererObj.bounds.size.x / 3;
		((Indicator)Pointer.GetComponent(typeof(Indicator))).NewSize = PetTarget.TargetBounds;
		Pointer.SendMessage("ChangeSize");
		// Flashes the target, where a press in Update switches its selected material instead.
		newTarget.BroadcastMessage("FlashObjectMaterial");
		LastSelected = newTarget;
		Pet.SendMessage("ChangeLookAtTransform", PetTarget.LookAtTarget);
	}
	
	public virtual void Player2AssignedNewTarget(string targetName)
	{
	    // The target is looked up by name, so it must share its name on both devices; if it is not
	    // found here, nothing changes.
	    GameObject target = GameObject.Find(targetName);
	    if(target == null) return;
	    
		Player2Controller.Mode = GameplayMode.Normal;
		Player2Controller.LookAtTarget = target.transform.position;
		PetP2.transform.LookAt(target.transform.position);
		Player2Controller.TargetObject = target;
		Player2Controller.MoveToTargetPosition = target.transform.position;
		PointerP2.position = target.transform.position;
		PointerP2.parent = Player2Controller.TargetObject.transform;
		// Sized the same way as an enemy, a third of its renderer width.
		Player2Controller.TargetBounds = ((EnemyControllerMP)Player2Controller.TargetObject.GetComponent(typeof(EnemyControllerMP))).RendererObj.bounds.size.x / 3;
		((Indicator)PointerP2.GetComponent(typeof(Indicator))).NewSize = Player2Controller.TargetBounds;
		PointerP2.SendMessage("ChangeSize");
		target.BroadcastMessage("FlashObjectMaterial");
	}

	
	public virtual void AnimateScaleObject (GameObject obj, Vector3 ScaleStart, Vector3 ScaleEnd)
	{
		// Scales obj from ScaleStart to ScaleEnd over 0.75 seconds with sinusoidal easing and no
		// delay.
		AnimateScale.Do(obj, EZAnimation.ANIM_MODE.To, ScaleStart, ScaleEnd, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.SinusoidalOut), 0.75f, 0f, null, null);
	}
	
	public virtual void player2Action(string parameters)
	{
	    Vector3 location;
	    Vector3 targetLocation;
	    
	    // Splits the message sent by Update back into its eight fields.
	    string[] paramList = parameters.Split('|');
	    
		if (paramList.Length != 8) 
		{
			Debug.Log("ERROR>> Adventure.player2Action: Did not receieve enough params");    	    
		    return;
		}
	    
	    string tag;
	    string targetName;  

		// float.Parse throws on any field that is not a number; the numbers come with a decimal
		// point, as Update sends them.
		location.x = float.Parse(paramList[0], System.Globalization.CultureInfo.InvariantCulture);
		location.y = float.Parse(paramList[1], System.Globalization.CultureInfo.InvariantCulture);
		location.z = float.Parse(paramList[2], System.Globalization.CultureInfo.InvariantCulture);
		tag = paramList[3];

		targetLocation.x = float.Parse(paramList[4], System.Globalization.CultureInfo.InvariantCulture);
		targetLocation.y = float.Parse(paramList[5], System.Globalization.CultureInfo.InvariantCulture);
		targetLocation.z = float.Parse(paramList[6], System.Globalization.CultureInfo.InvariantCulture);
		targetName = paramList[7];
		
        // With the partner pet at (0, 0, 0), a reported position of (10, 0, 0) is 10 units away
        // and snaps it there, while (5, 0, 0) leaves it walking on.
        if(Vector3.Distance(PetP2.transform.position, location) > 8.0) // Corrects the "Pets Out Of Bounds" problem.
        {
            PetP2.transform.position = location;                   
        }

	
		// Default look target for tags with no branch of their own, such as Player, PickUp or
		// Interactive.
		Player2Controller.LookAtTarget = targetLocation;
		Player2Controller.Mode = GameplayMode.Normal;
	    string selectedTag = tag;
	    
		if (selectedTag == "Player")
		{
		}
		else if (selectedTag == "Destructable")
		{
			Player2Controller.LookAtTarget = targetLocation;
			// A destructable is looked at two units above the pressed point.
			Player2Controller.LookAtTarget.y = Player2Controller.LookAtTarget.y + 2;
			// The target is found by name, so names must be the same on both devices; one gone
			// here already leaves the partner pet walking to the tapped point.
			Player2Controller.TargetObject = GameObject.Find(targetName);
			Player2Controller.MoveToTargetPosition = targetLocation;
			if (Player2Controller.TargetObject == null) return;
			PointerP2.position = targetLocation;
			PointerP2.parent = Player2Controller.TargetObject.transform;
			// A destructable uses its full width here too, as on the sender's side.
			Player2Controller.TargetBounds = Player2Controller.TargetObject.renderer.bounds.size.x;
			((Indicator)PointerP2.GetComponent(typeof(Indicator))).NewSize = Player2Controller.TargetBounds;
			PointerP2.SendMessage("ChangeSize");
			Player2Controller.TargetObject.BroadcastMessage("FlashObjectMaterial");
		}
						
		else if (selectedTag == "Enemy")
		{
			// An enemy turns the pet directly toward the pressed point instead.
			PetP2.transform.LookAt(targetLocation);
			Player2Controller.TargetObject = GameObject.Find(targetName);
			Player2Controller.MoveToTargetPosition = targetLocation;
			if (Player2Controller.TargetObject == null) return;
			PointerP2.position = targetLocation;
			PointerP2.parent = Player2Controller.TargetObject.transform;
			Player2Controller.TargetBounds = ((EnemyControllerMP)Player2Controller.TargetObject.GetComponent(typeof(EnemyControllerMP))).RendererObj.bounds.size.x / 3;
			((Indicator)PointerP2.GetComponent(typeof(Indicator))).NewSize = Player2Controller.TargetBounds;
			PointerP2.SendMessage("ChangeSize");
			Player2Controller.TargetObject.BroadcastMessage("FlashObjectMaterial");
			
		}
		
		else if (selectedTag == "PickUp")
		{ }
		
		else if (selectedTag == "Ground")
		{
			Player2Controller.Mode = GameplayMode.Normal;
			// Detached so the pointer stops following an earlier target before it moves to the
			// ground point.
			PointerP2.parent = null;
			Player2Controller.MoveToTargetPosition = targetLocation;
			Player2Controller.LookAtTarget = targetLocation;
			Player2Controller.LookAtTarget.y = Player2Controller.LookAtTarget.y + 2;
			PointerP2.position = targetLocation;
			PointerP2.SendMessage("ChangeSize");
			Player2Controller.TargetObject = null;
			Player2Controller.TargetBounds = 0;
		}
		
		// Every accepted message, whatever its tag, ends with the pet looking and the sound
		// playing.
		PetP2.SendMessage("ChangeLookAtTransform", Player2Controller.LookAtTarget);
		Sound.PlayOneShot(Sound.clip);
	}
}
