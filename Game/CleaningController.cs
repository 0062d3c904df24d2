/*
 * Runs a hold-to-scrub cleaning minigame for the pet found as "Player". StartActivity has to run
 * first: it loads the character's saved cleanliness, picks the brush prefab, and sets GameOn.
 * While the press is held, Update raycasts from AR_Cam, keeps one brush on the hit surface, and
 * raises Cleanliness by CleanSpeed per second. Cleanliness is split into Descriptions.Length
 * bands, and crossing a band refreshes the text and notifies the pet. At 1.0, and on the clean-off
 * or gate-out messages received through the "gameplay" listener, StopGame removes the brush and
 * returns control to normal play.
 */
using UnityEngine;


[System.Serializable]
public class CleaningController : MonoBehaviour {
	private GameObject Pet;
	public Transform[] Brush;
	public LayerMask layerMask;
	public float CleanSpeed = 0.05f;
	public Camera AR_Cam;
	
	public UISlider InfoSlider;
	public SpriteText InfoText;
	public string[] Descriptions;
	
	public AudioSource ProgressSound;
	public AudioSource VictorySound;
	
	private float Cleanliness;
	private int DirtyAmount = 5;
	private int OldDirtyAmount = 5;
	private int OldDescription;
	
	//MANAGEMENT
	private int BrushNumber;
	
	//OBJECTS
	private Transform UserBrush;
	private GameObject GameCenter;
	
	[System.NonSerialized]
	public static bool GameOn;
	
	/// <summary>
	/// Both lookups are by scene object name, and the Listen registration is what routes _CleanOff
	/// and _GateOut here.
	/// </summary>
	public virtual void Start () {
		Pet = GameObject.Find("Player");
		GameCenter = GameObject.Find("GameCenter");
		
		Messenger.use.Listen("gameplay",this);
	}
	
	public virtual void UpdateSlider () {
		InfoSlider.Value = PlayerPrefs.GetFloat(PetController.CharacterName +"Cleanliness");
	}
	
	public virtual void StartActivity () {
		Debug.Log("---Start Cleaning---");
		
		// The brush index is the store item number minus the first stored brush item number, so
		// Brush must list prefabs in that same order.
		int firstItemNumber = PlayerPrefsX.GetIntArray("BrushItemNumberX")[0];
		BrushNumber = StoreGUI.StoreItemNumber - firstItemNumber;
		print(BrushNumber);
		GameOn = true;
		
		Cleanliness = PlayerPrefs.GetFloat(PetController.CharacterName +"Cleanliness");
		GetDescription(Cleanliness);
		// Example with 5 descriptions and Cleanliness 0.45: floor(2.25)+1 = 3; Update compares
		// against this to detect band changes.
		DirtyAmount = Mathf.FloorToInt(Cleanliness * Descriptions.Length) +1;
		OldDirtyAmount = DirtyAmount;
		
		GameController.PlayerActive = false;
		PetController.Mode = GameplayMode.Cleaning;
	}
	
	/// <summary>
	/// Maps 0..1 to a description index by flooring amount times the count and clamping, so 1.0
	/// with 5 entries gives 5, clamped to 4. OldDescription starts at 0, so an opening index of 0
	/// plays no sound.
	/// </summary>
	public virtual void GetDescription (float amount) {
		int index = Mathf.FloorToInt(amount * Descriptions.Length);
		print(Descriptions.Length);
		print("Clean Description: " + index);
		index = Mathf.Clamp(index, 0, Descriptions.Length -1);
		InfoText.Text = Descriptions[index];
		
		if(index != OldDescription)
			ProgressSound.Play();
		
		OldDescription = index;
	}
	
	public virtual void _CleanOff (MessageCleanOff msg) {
		print("---MessageCleanOff---");
		StopGame();
	}
	
	public virtual void StopGame () {
		Debug.Log("---Stop Cleaning---");
		if(UserBrush != null) {
			Destroy(UserBrush.gameObject);
		}
		GameOn = false;
		PetController.Mode = GameplayMode.Normal;
		GameController.PlayerActive = true;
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
		
		if(Input.GetButton("Fire1") || Input.GetMouseButton(0)) {
			// Normalises the pointer x to 0..1 so presses on the outer 15% at each side, not on
			// the pet, are ignored.
			float Xpos = Input.mousePosition.x *1.0f/ Screen.width;
			
			if(Xpos >= 0.15f && Xpos <= 0.85f) {
				
				Ray ray = AR_Cam.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(ray.origin, ray.direction, out hit, 500, layerMask)) {
                    if(UserBrush == null) {
						// Spawned only while no brush exists; releasing destroys it, so each new
						// press makes a fresh one.
						UserBrush = (Transform)Instantiate(Brush[BrushNumber], hit.point, Quaternion.identity);
					}
					// Turns the brush so its up axis follows the surface normal at the hit.
					Quaternion newRotation = Quaternion.FromToRotation(Vector3.up,hit.normal);
					UserBrush.position = hit.point;
					UserBrush.rotation = newRotation;
					
					// At the default 0.05 per second, going from 0 to 1 takes 20 seconds of
					// scrubbing.
					Cleanliness = Cleanliness + (CleanSpeed * Time.deltaTime);
					if(Cleanliness >= 1.0f) {
						Cleanliness = 1.0f;
						VictorySound.Play();
						StopGame();
						
						MessageCleanOff cleanMSG = new MessageCleanOff();
						
						string featureText = "+" + (StoreGUI.ItemAttributeAmount *GameController.ARTrackMod) + " "+ StoreGUI.ItemAttribute;
						print(featureText);
						MessageAward msgUse = new MessageAward(StoreGUI.ItemPointAward *GameController.ARTrackMod, 1, "AWESOME!",featureText);
						
						MessageStatMod msgStatMod = new MessageStatMod(StoreGUI.ItemAttribute, StoreGUI.ItemAttributeAmount *GameController.ARTrackMod);
					} 
					DirtyAmount = Mathf.FloorToInt(Cleanliness * Descriptions.Length) +1;
					
					if(DirtyAmount != OldDirtyAmount) {
						print("--CLEAN CHANGE---");
						Pet.SendMessage("GetClean",Cleanliness);
					}
					
					InfoSlider.Value = Cleanliness;
					GetDescription(Cleanliness);
					Cleanliness = Mathf.Clamp01(Cleanliness);
					OldDirtyAmount = DirtyAmount;
				}
				
				
			} 
			
		} else {
			if(UserBrush != null) {
				Destroy(UserBrush.gameObject);
			}
		}
	}
}
