/*
 * Runs a feeding minigame. StartActivity loads the character's hunger, picks the food prefab, and
 * sets GameOn. While the press is held, Update raycasts from ARCam to spawn or drag one food
 * object and turn the pet toward it. On release, it can send the pet to the food. Hunger rises
 * only when a food trigger message arrives; band changes send GetFull to the pet, and reaching 1.0
 * ends the game. StopGame here only resets the mode and GameOn.
 */
using UnityEngine;

[System.Serializable]
public class FeedingController : MonoBehaviour {
	private GameObject Pet;
	public Transform[] FoodObject;
	public int DefaultTargetAmount = 3;
	public AudioSource Sound;
	public Camera ARCam;
	public LayerMask layerMask;
	
	public UISlider InfoSlider;
	public SpriteText InfoText;
	public string[] Descriptions;
	
	public AudioSource ProgressSound;
	public AudioSource VictorySound;
	
	//MANAGMENT
	private int TargetAmount;
	private bool FoodEaten;
	
	//OBJECTS
	private Transform Food;
	
	private float Hunger;
	private int HungerAmount = 5;
	private int OldHungerAmount = 5;
	private int FoodNumber;
	
	private GameObject GameCenter;
	
	[System.NonSerialized]
	public static bool GameOn;
	
	public virtual void Start () {
		Pet = GameObject.Find("Player");
		GameCenter = GameObject.Find("GameCenter");
		
		Messenger.use.Listen("gameplay",this);
	}
	
	public virtual void StartActivity () {
		print("---Start Feed Game---");
		
		// The food index is the store item number minus the first stored food item number, so
		// FoodObject must follow that order.
		int firstItemNumber = PlayerPrefsX.GetIntArray("FoodItemNumberX")[0];
		FoodNumber = StoreGUI.StoreItemNumber - firstItemNumber;
		print(FoodNumber);
		
		TargetAmount = 0;
		Hunger = PlayerPrefs.GetFloat(PetController.CharacterName +"Hunger");
		
		GetDescription(Hunger);
		
		// Same banding as the description index, plus one; 0.5 with 5 descriptions gives
		// floor(2.5)+1 = 3.
		HungerAmount = Mathf.FloorToInt(Hunger * Descriptions.Length) +1;
		OldHungerAmount = HungerAmount;
		
		GameOn = true;
	}
	
	public virtual void UpdateSlider () {
		InfoSlider.Value = PlayerPrefs.GetFloat(PetController.CharacterName +"Hunger");
	}
	
	public virtual void GetDescription (float amount) {
		print(amount);
		int index = Mathf.FloorToInt(amount * Descriptions.Length);
		print(Descriptions.Length);
		print("Hunger Description: " + index);
		index = Mathf.Clamp(index, 0, Descriptions.Length -1);
		InfoText.Text = Descriptions[index];
	}
	
	public virtual void _FoodTrigger (MessageFoodTrigger msg) {
		print("--Feed Trigger---");
		
		// Example: hunger 0.5 plus 0.3 gives 0.8, band floor(4)+1 = 5 against the old 3, so
		// GetFull is sent.
		Hunger += msg.amount;
		
		if(Hunger >= 1.0f) {
			Hunger = 1.0f;

			VictorySound.Play();
			MessageFeedOff msgFeedOff = new MessageFeedOff();
			
			string featureText = "+" + (StoreGUI.ItemAttributeAmount *GameController.ARTrackMod) + " "+ StoreGUI.ItemAttribute;
			print(featureText);
			MessageAward msgUse = new MessageAward(StoreGUI.ItemPointAward *GameController.ARTrackMod, 1, "AWESOME!",featureText);
			
			MessageStatMod msgStatMod = new MessageStatMod(StoreGUI.ItemAttribute, StoreGUI.ItemAttributeAmount *GameController.ARTrackMod);
			
			StopGame();
		} else
			ProgressSound.Play();
			
		HungerAmount = Mathf.FloorToInt(Hunger * Descriptions.Length) +1;
					
		if(HungerAmount != OldHungerAmount) {
			print("--HUNGER CHANGE---");
			Pet.SendMessage("GetFull",Hunger);
		}
		
		InfoSlider.Value = Hunger;
		GetDescription(Hunger);
		Hunger = Mathf.Clamp01(Hunger);
		OldHungerAmount = HungerAmount;
	}
	
	public virtual void _FeedOff (MessageFeedOff msg) {
		print("---MessageFeedOff---");
		StopGame();
	}
	
	public virtual void StopGame () {
		Debug.Log("---Feeding Game Ended---");
		PetController.Mode = GameplayMode.Normal;
		GameOn = false;
	}
	
	public virtual void _GateOut (MessageGateOut msg) {
		if(GameOn) {
			StopGame();
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(!GameOn || Time.timeScale == 0)
			return;
		Ray ray = ARCam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
		if(Input.GetButton("Fire1") || Input.GetMouseButton(0)) {
			// Player control stays off from the press until a release over the layer restores it.
			GameController.PlayerActive = false;
			
            if (Physics.Raycast(ray.origin, ray.direction, out hit, 500, layerMask)) {
				// Food is only spawned while the reference is null; once the object is destroyed
				// the Unity reference compares as null and a new one can appear.
				if(Food == null) {
					Food = (Transform)Instantiate(FoodObject[FoodNumber], hit.point, Quaternion.identity);
					// Random whole-degree tilts of 0 to 359 on x and then y give each spawned food
					// a different pose.
					int randomRot = Random.Range(0,360);
					Vector3 foodAngles = Food.localEulerAngles;
					foodAngles.x = randomRot;
					Food.localEulerAngles = foodAngles;
					randomRot = Random.Range(0,360);
					foodAngles = Food.localEulerAngles;
					foodAngles.y = randomRot;
					Food.localEulerAngles = foodAngles;
				} else {
					Food.position = hit.point;
					Pet.transform.LookAt(hit.point);
				}
			}
		}
		
		if(Input.GetButtonUp("Fire1") || Input.GetMouseButtonUp(0)) {
			// Only a release over the layer hands control back, and it sends the pet to the food if
			// the hold dropped any.
			if (Physics.Raycast(ray.origin, ray.direction, out hit, 500, layerMask))
        	{
				GameController.PlayerActive = true;
				if(Food != null) {
					PetTarget.LookAtTarget = Food.position;
					PetTarget.MoveToTargetPosition = Food.position;
				}
			}
		}
	}
}
