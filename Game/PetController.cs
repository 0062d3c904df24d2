/*
 * Runs a player-controlled pet in Unity. Awake loads the chosen character's stats from PlayerPrefs
 * under keys prefixed with CharacterName. Each Update then acts on the static Mode: Normal and
 * Feed walk toward PetTarget's position, and Combat attacks on a randomised timer. Hit points, XP,
 * level, cleanliness and hunger are written straight back to PlayerPrefs, so any script reading
 * those keys sees the new values. Elder is set to 0 or 1 here and indexes the animation, speed,
 * distance and key-height arrays; ElderOn and ElderEnd change it together with the Pet model they
 * switch between. Melee hits are resolved by TryAttack, which sends TakeDamage or TakeMiss to the
 * target.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PetController : MonoBehaviour
{
	
	/// <summary>
	/// Read from the "Character" preference in Awake and used only to choose CharacterName.
	/// </summary>
	[System.NonSerialized]
    static public int CharacterNumber;
	/// <summary>
	/// Prefix for every per-character PlayerPrefs key, so it must be set before any stat is read. A
	/// CharacterNumber outside 0 to 5 leaves it unchanged, and a null prefix turns each key into
	/// just its suffix.
	/// </summary>
	[System.NonSerialized]
    static public string CharacterName;
	
	[HideInInspector]public float DodgePercentage;
	/// <summary>
	/// Loaded once in Awake from the "Attack" preference. TryAttack and TryAttackProjectile add
	/// AttackMod to it to get the hit chance.
	/// </summary>
	[HideInInspector]public float AttackPercentage;
	
	//gameobjects
	public GameObject Pet;
	/// <summary>
	/// Its "_CleanAmount" float follows Cleanliness and is set in Awake, GetDirty, GetClean and
	/// SetDirtyMaterial.
	/// </summary>
	public Material PetMaterial;
	/// <summary>
	/// Two model roots, of which ElderOn and ElderEnd keep only one active; Pet always points at
	/// the active one, so animations play on the form currently shown.
	/// </summary>
	public GameObject NormalMode;
	public GameObject ElderMode;
	public Material EyeMaterial;
	/// <summary>
	/// Blink shows index 1 for the short 0.15 s phase and index 0 for the longer one. TakeDamage
	/// leaves index 1 in place on death.
	/// </summary>
	public Texture[] eyeTexture;
	
	//animations
	public AnimationClip[] IdleAnimations;
	public AnimationClip[] WalkAnimation;
	public AnimationClip[] HealAnimation;
	public AnimationClip[] SpecialAttackAnimation;
	public AnimationClip[] MeleeAnimation;
	public AnimationClip[] ElderAnimation;
	public AnimationClip[] DeathAnimation;
	
	//
	//attack/defence are based on percentages which could be used to determine a hit
	//e.g. attacker attack 70 out of 100, defender dodge 50 out of 100. 70 - 50 = 20/100 chance to hit defender
	//
	
	//movement vars
	public float[] onGroundSpeed;
	public int[] defaultJumpAmount;
	public int[] jumpAmountVariation;
	public float[] JumpDistance;
	
	//attack vars
	public float[] attackRadius;
	/// <summary>
	/// Indexed by Elder; TargetBounds is added to it to get the reach used in MoveTowardsTarget and
	/// DealDamage.
	/// </summary>
	public float[] attackDistance;
	public float[] damageAmount;
	
	//	Game Stats
	//Cleanliness
	float Cleanliness = 0;
	/// <summary>
	/// Bucket from 1 to 6 derived from Cleanliness; GetDirty persists only when the bucket changes
	/// from OldDirtyAmount.
	/// </summary>
	int DirtyAmount = 5;
	int OldDirtyAmount = 5;
	//Hunger
	float Hunger = 0;
	/// <summary>
	/// Bucket from 1 to 4 derived from Hunger, used by GetHungry the same way as DirtyAmount.
	/// </summary>
	int HungerAmount = 5;
	int OldHungerAmount = 5;
	//Colossus
	static public int Level = 3;
	/// <summary>
	/// ElderOn and SpecialOn reset these charges to 0; the two rates are loaded from preferences in
	/// Awake and LevelUp.
	/// </summary>
	static public float ColossusCharge = 0;
	static public float SpecialAttackCharge = 0;
	static public float ColossusChargeRate;
	static public float SpecialAttackChargeRate;
	static public float ColossusChargeModifier = 1;
	static public float SpecialAttackChargeModifier = 1;
	/// <summary>
	/// 0 for the normal form, 1 for the elder form; used as the index into the per-form arrays.
	/// </summary>
	static public int Elder = 0;
	/// <summary>
	/// Set by AquireKey and used up by the first Door hit in OnControllerColliderHit.
	/// </summary>
	static public bool HasKey = false;
	static public bool HasDied = false;
	//Health and XP
	public Transform TextHelper;
	public Transform TextDamage;
	public Transform TextHeal;
	public Transform TextXP;
	public SpriteText TextName;
	public UISlider AttackSlider;
	UISlider HealthSlider;
	int XP = 0;
	float NextLevel = 500;
	/// <summary>
	/// Both are reset in Awake. ColossusDurationModifier adds seconds to the wait in ElderOn.
	/// </summary>
	static public float RegenerateHealthAmount = 0;
	static public float ColossusDurationModifier = 0;
	
	//Perks
	static public int DodgeMod = 0;
	static public int AttackMod = 0;
	static public int DamageMod = 0;
	
	//attack vars
	float TargetDistance = 0;
	
	/// <summary>
	/// Time.time at which the next attack may fire; AttackSlider shows the countdown toward it.
	/// </summary>
	float nextFire = 0.0f;
	float AttackChargeRate = 0.0003f;
	Vector3 attackPos;
	
	public float fireRate = 0.6f;
	
	/// <summary>
	/// The most recently spawned projectile; each ranged attack overwrites it.
	/// </summary>
	Transform ProjectileObj;
	public Transform ProjectileAttack;
	public Transform ProjectilePos;
	
	//
	
	float AttackRateMultiplier = 0f;
	/// <summary>
	/// Base attack interval in seconds. The actual wait is AttackRate times AttackRateMultiplier,
	/// with the multiplier rolled again after every attack.
	/// </summary>
	float AttackRate = 0f;
	float AttackRateRange = 0f;
	
	//Game Control
	GameObject GameControllerObj;
	public Transform TransformEffect;
	public Transform ShadowObject;
	public Transform CameraTarget;
	public GameObject KeyObject;
	/// <summary>
	/// Local Y of the carried key for each form, indexed by Elder.
	/// </summary>
	public float[] KeyPositionY;
	
	
	//movement private
	private GameObject GameGUI;
	private CharacterController controller;
	/// <summary>
	/// Pose saved by GateIn and restored by GateOut.
	/// </summary>
	private Vector3 LastPlayerPos;
	private Quaternion LastPlayerRot;
	/// <summary>
	/// Multiplied by Time.deltaTime as the Slerp fraction, so higher values turn the pet faster
	/// toward its goal.
	/// </summary>
	private float rotationDamping = 10.0f;
		
	private float animTimer = 0;
	private float animIntervalRate;
	private int randomAnim = 0;
	private int randomAnimOld = 0;
	
	private float blinkTimer = 0;
	private float blinkIntervalRate;
	private int blinkState = 0;
	
	/// <summary>
	/// Global sound setting; the walking volume is 0.3 times this value.
	/// </summary>
	private float SoundVolumeMod = 1;
	private bool onGround = true;
	private bool jumping = false;
	private float landingTime;
	private float jumpInterval = 0.0f;
	
	//gameplay
	public CombatModeEnum CombatMode = CombatModeEnum.Melee;
	/// <summary>
	/// Static and shared, so other scripts can switch the pet's behaviour. GetMode reads it each
	/// frame.
	/// </summary>
	static public GameplayMode Mode = GameplayMode.Normal;
	
		
	public virtual void Awake()
	{
		// CharacterName has to be resolved first because every key below is built from it.
		CharacterNumber = PlayerPrefs.GetInt("Character");
		
		switch(CharacterNumber){
			case 0:
				CharacterName = "Shara";
				break;
			case 1:
				CharacterName = "Snubbs";
				break;
			case 2:
				CharacterName = "Stig";
				break;
			case 3:
				CharacterName = "Gongo";
				break;
			case 4:
				CharacterName = "Tiko";
				break;
			case 5:
				CharacterName = "Zira";
				break;
		}
		
		print(CharacterName);
		
		// Copies the integer maximum into the float current value, so the pet starts every scene
		// at full health.
		PlayerPrefs.SetFloat(CharacterName + "CurrentHitPoints", PlayerPrefs.GetInt(CharacterName + "MaxHitPoints"));
		DodgePercentage = PlayerPrefs.GetInt(CharacterName + "Dodge");
		AttackPercentage = PlayerPrefs.GetInt(CharacterName + "Attack");
		
		GameGUI = GameObject.Find("GUI");
		GameControllerObj = GameObject.Find("GameDirector");
		
      	controller = GetComponent(typeof(CharacterController)) as CharacterController;

        //check targeting
        PetTarget.MoveToTargetPosition = this.transform.position;
        // Together with the line above, the goal becomes the pet's own position with no bounds, so
        // the pet stays put until a target is given.
        PetTarget.TargetBounds = 0;

		//name
		TextName.Text = string.Empty;
		
		//key pickup
		KeyObject.renderer.active = false;
		
		//colossus, elder
		ColossusChargeModifier = 1;
		// Static fields keep their values across scene loads, so these resets, with the one above,
		// stop perks and elder bonuses from an earlier scene carrying over.
		SpecialAttackChargeModifier = 1;
		RegenerateHealthAmount = 0;
		ColossusDurationModifier = 0;
		DodgeMod = 0;
		AttackMod = 0;
		DamageMod = 0;
		
		//anim
		animIntervalRate = 2f;
		animTimer = Time.time + animIntervalRate;
		randomAnimOld = 0;
		
		//blink
		blinkIntervalRate = 0.5f;
		blinkTimer = Time.time + blinkIntervalRate;
		
		//stats
		Cleanliness = PlayerPrefs.GetFloat(CharacterName + "Cleanliness");
		print("Cleanliness: " + Cleanliness);
		PetMaterial.SetFloat("_CleanAmount", Cleanliness);
		// GetDirty(0) leaves Cleanliness unchanged but sets the bucket fields. If the loaded
		// value's bucket differs from the initial 5, it also writes the value back and updates the
		// material.
		GetDirty(0);
		
		Hunger = PlayerPrefs.GetFloat(CharacterName + "Hunger");
		print("Hunger: " + Hunger);
		// Sets up the hunger buckets in the same way without changing Hunger.
		GetHungry(0);
		
		ElderMode.SetActiveRecursively(false);
		
		Elder = 0;
		// Runs the normal-form restore after its one-second wait, so the pet starts in normal form
		// with the transform effect and the key height set for that form.
		StartCoroutine(ElderEnd());
		
		ColossusChargeRate = PlayerPrefs.GetFloat(CharacterName + "ColossusCharge");
		SpecialAttackChargeRate = PlayerPrefs.GetFloat(CharacterName + "SpecialCharge");
		AttackRate = PlayerPrefs.GetFloat(CharacterName + "AttackRate");
		AttackRateRange = PlayerPrefs.GetFloat(CharacterName + "AttackRateRange");
		// Rolls the multiplier uniformly between half and one and a half times the range. For
		// example, range 1 and AttackRate 2 give a first wait of 1 to 3 seconds. A range of 0
		// gives a multiplier of 0, so attacks are not delayed.
		AttackRateMultiplier = Random.Range(AttackRateRange - (AttackRateRange/2), AttackRateRange + (AttackRateRange/2)); 
		
		nextFire = Time.time + ( AttackRate * AttackRateMultiplier);
		
		AttackSlider.gameObject.SetActiveRecursively(false);
		
		Level = PlayerPrefs.GetInt(CharacterName + "Level");
		
		SoundVolumeMod = PlayerPrefs.GetFloat("SoundVolume");
		// The clip loops from silence; MoveTowardsTarget raises the volume only while the pet
		// walks.
		audio.volume = 0;
		audio.Play();
		
		Pet.animation.CrossFade(IdleAnimations[Elder].name, 0.2f);
	}
	
	public virtual void Start () 
	{
		Messenger.use.Listen("gameplay", this);
	}
	
	public virtual void Update () 
	{
		// The mode action runs before Blink and before the rotation is flattened, so LookAt and
		// Slerp tilt from this frame are removed in the same frame.
		GetMode();
		Blink();
		
		// Pitch and then roll are set to zero, keeping only yaw, so the pet stays upright after
		// facing targets that are higher or lower than it.
		Quaternion rot = transform.rotation;
		Vector3 angles = rot.eulerAngles;
		angles.x = 0;
		rot.eulerAngles = angles;
		transform.rotation = rot;
		
		rot = transform.rotation;
		angles = rot.eulerAngles;
		angles.z = 0;
		rot.eulerAngles = angles;
		transform.rotation = rot;

	}
	
	public virtual void GetMode()
	{
		// Feed moves the pet the same way as Normal. Special only mutes the walking sound,
		// Cleaning holds the idle pose, and Dead does nothing, so a dead pet no longer moves or
		// attacks.
		switch(Mode)
		{
			case GameplayMode.Normal:
				MoveTowardsTarget();
				break;
			case GameplayMode.Combat:
				AttackTarget();
				break;
			case GameplayMode.Special:
				audio.volume = 0;
				break;
			case GameplayMode.Feed:
				MoveTowardsTarget();
				break;
			case GameplayMode.Cleaning:
				Pet.animation.CrossFade(IdleAnimations[Elder].name, 0.2f);
				break;
			case GameplayMode.Dead:
				//Do nothing
				break;
		}
	}
	
	public virtual void MoveTowardsTarget(){
        // A target object overrides the stored goal every frame, so the pet follows it as it
        // moves.
        if(PetTarget.TargetObject)
            PetTarget.MoveToTargetPosition = PetTarget.TargetObject.transform.position;

        TargetDistance = Vector3.Distance (this.transform.position, PetTarget.MoveToTargetPosition);
        
		//checks for any worthwhile targets to pay attention to
        if(TargetDistance < attackDistance[Elder] + PetTarget.TargetBounds)
        {
        	audio.volume = 0;
        	
        	if(PetTarget.TargetObject){
        		Pet.animation.CrossFade(IdleAnimations[Elder].name, 0.2f);
        		AttackSlider.gameObject.SetActiveRecursively(true);
        		
       			//Stop Moving
        		PetTarget.MoveToTargetPosition = Pet.transform.position;
  			
        		// An Enemy keeps the current nextFire, so the first attack waits for the running
        		// timer.
        		if(PetTarget.TargetObject.tag == "Enemy"){
        			Mode = GameplayMode.Combat;
        			return;
        		}
        	
        		// Destructable targets get nextFire set to now, so the first attack fires on the
        		// next Combat frame.
        		if(PetTarget.TargetObject.tag == "Destructable"){
        			nextFire = Time.time;
        			Mode = GameplayMode.Combat;
        			return;
        		}
        	}
        }
        
        // The pet stops within 1 unit of a plain goal. SimpleMove takes a speed in units per
        // second and applies gravity itself.
        if (TargetDistance > 1)
        {
        	//increase volume
        	audio.volume = 0.3f*SoundVolumeMod;
        	if(AttackSlider.gameObject.active == true)
       			AttackSlider.gameObject.SetActiveRecursively(false);
        	
        	var rotation = Quaternion.LookRotation(PetTarget.MoveToTargetPosition - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotationDamping);
			
			Vector3 forward = transform.TransformDirection(Vector3.forward);
			
			controller.SimpleMove(forward * onGroundSpeed[Elder]);
			
      		Pet.animation.CrossFade(WalkAnimation[Elder].name, 0.2f);
      		// These amounts are per walking frame rather than per second. For example, Hunger
      		// falls from 1 to 0 after 1000 walking frames.
      		GetDirty(0.0001f);
      		GetHungry(0.001f);
      	
        }else
        {
        	Pet.animation.CrossFade(IdleAnimations[Elder].name, 0.2f);
		}
	}
	
    public virtual void Blink()
    {
    	if(Mode == GameplayMode.Dead)
    		return;
    	
    	if (Time.time > blinkTimer)
    	{
    		// Flips between the two eye textures. State 1 lasts 0.15 s and state 0 lasts a random
    		// 0.5 to 2.5 s, giving a brief blink between longer open spells.
    		if(blinkState > 0)
    			blinkState = 0;
    		else
    			blinkState = 1;
    			
    		EyeMaterial.SetTexture("_MainTex", eyeTexture[blinkState]);
    		
    		//Reset Timer
			if(blinkState == 1)
				blinkIntervalRate = 0.15f;
				else
    			blinkIntervalRate = UnityEngine.Random.Range(0.5f, 2.5f);


    		blinkTimer = Time.time + blinkIntervalRate;
    	}
    }
	
	//handle attacks based on combat mode
	public virtual void AttackTarget()
	{
		//If target gets stolen
		if(PetTarget.TargetObject == null){
			
			// The target vanished mid-fight, so the pet stops in place, returns to Normal and
			// hands control back to the player.
			PetTarget.MoveToTargetPosition = this.transform.position;
            Mode = GameplayMode.Normal;
            GameController.PlayerActive = true;
            AttackSlider.gameObject.SetActiveRecursively(false);
		}else{
			
		
        transform.LookAt(PetTarget.TargetObject.transform);
        
        TargetDistance = Vector3.Distance (this.transform.position, PetTarget.TargetObject.transform.position);
			
			// Shows the share of the wait still remaining, from 1 just after an attack down to 0
			// when it fires. For example, with a 2 s interval, 0.5 s in gives -1 × (-1.5 / 2) =
			// 0.75.
			AttackSlider.Value = -1 * ((Time.time - nextFire)/(AttackRate * AttackRateMultiplier));
			
			if (Time.time > nextFire)
            {
            	// Re-reads the range from preferences, so a LevelUp during combat affects the next
            	// roll.
            	float tempMaxAttackRateRange = PlayerPrefs.GetFloat(CharacterName + "AttackRateRange");
  
            	AttackRateMultiplier = Random.Range(tempMaxAttackRateRange - (tempMaxAttackRateRange/2), tempMaxAttackRateRange + (tempMaxAttackRateRange/2)); 
            	
            	print("AttackRate: " + AttackRate);
            	print("AttackRateRange: " + tempMaxAttackRateRange);
            	nextFire = Time.time + ( AttackRate * AttackRateMultiplier);
            	
            	print("---ATTACK!!!---");
            	
            	switch(CombatMode)
            	{
            		case CombatModeEnum.Melee:
            			MeleeAttack();
            			break;
            		case CombatModeEnum.Ranged:
            			RangedAttack();
            			break;
            	}
            }
           
            // Queued, so idle resumes after an attack clip ends instead of cutting it short.
            Pet.animation.CrossFadeQueued(IdleAnimations[Elder].name, 0.2f);
		
		}
	}
	
	public virtual void MeleeAttack(){
		// Only plays the swing; the hit itself is resolved in TryAttack.
		Pet.animation.CrossFade(MeleeAnimation[Elder].name, 0.05f);
	}
	
	public virtual void FireProjectile(){
		print("---FIRE PROJECTILE---");
	}
	
	public virtual void RangedAttack(){
		Pet.animation.CrossFade(MeleeAnimation[Elder].name, 0.05f);
		
		//
		ProjectileObj = Instantiate(ProjectileAttack, ProjectilePos.position, this.transform.rotation) as Transform;
		
		if(PetTarget.TargetObject != null)
			ProjectileObj.LookAt(PetTarget.TargetObject.transform);
		
		Vector3 projectileAngles = ProjectileObj.localEulerAngles;
		// Pitch is cleared so the shot stays level even when the target is higher or lower.
		projectileAngles.x = 0;
		ProjectileObj.localEulerAngles = projectileAngles;
		
		//name
		ProjectileObj.gameObject.name = "Projectile" + Random.Range(0, 32768);
	
		//pass in owner to prevent attacking self...
		ProjectileObj.BroadcastMessage("setOwner", (this.transform).gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Fires at an angle relative to the pet's yaw; for example, rotation 90 with the pet at yaw 30
	/// gives a projectile yaw of 120, so several calls can spread a fan.
	/// </summary>
	public virtual void RangedAttackRotation(float rotation){
		Pet.animation.CrossFade(SpecialAttackAnimation[Elder].name, 0.05f);
		
		//
		ProjectileObj = Instantiate(ProjectileAttack, ProjectilePos.position, this.transform.rotation) as Transform;
		
		Vector3 projectileAngles = ProjectileObj.localEulerAngles;
		projectileAngles.x = 0;
		ProjectileObj.localEulerAngles = projectileAngles;
		// Angles are read again after the pitch write so the yaw is set on the levelled rotation.
		projectileAngles = ProjectileObj.localEulerAngles;
		projectileAngles.y = (rotation + this.transform.localEulerAngles.y);
		ProjectileObj.localEulerAngles = projectileAngles;
		
		//name
		ProjectileObj.gameObject.name = "Projectile" + Random.Range(0, 32768);
	
		//pass in owner to prevent attacking self...
		ProjectileObj.BroadcastMessage("setOwner", (this.transform).gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	
	public virtual void BoomerangAttack(){
		print("---FIRE BOOMERANG---");
		Pet.animation.CrossFade(MeleeAnimation[Elder].name, 0.05f);	
		
		//
		Transform Boomerang = (Transform)Instantiate(ProjectileAttack);
 
		Boomerang.parent = null;
		
		//set rotation
		Boomerang.transform.position = ProjectilePos.position;
		// Combines the prefab's own rotation with the pet's facing instead of replacing it, so any
		// orientation built into the prefab is kept.
		Boomerang.transform.rotation = Boomerang.transform.rotation * this.transform.rotation;
		
		//name
		Boomerang.gameObject.name = "Projectile" + Random.Range(0, 32768);
	
		//pass in owner to prevent attacking self...
		Boomerang.BroadcastMessage("setOwner", (this.transform).gameObject, SendMessageOptions.DontRequireReceiver);
		
	}
	
	public virtual void BoomerangAttackSpecial(float rotation){
		print("---FIRE BOOMERANG---");
		Pet.animation.CrossFade(SpecialAttackAnimation[Elder].name, 0.05f);	
		
		//
		Transform Boomerang = (Transform)Instantiate(ProjectileAttack);
 
		Boomerang.parent = null;
		
		//set rotation
		Boomerang.transform.position = ProjectilePos.position;
		Boomerang.transform.rotation = Boomerang.transform.rotation * this.transform.rotation;
		
		//set custom rotation
		float newRot = Boomerang.transform.localEulerAngles.y + rotation;
		Vector3 boomerangAngles = Boomerang.transform.localEulerAngles;
		boomerangAngles.y = newRot;
		Boomerang.transform.localEulerAngles = boomerangAngles;
		
		//name
		Boomerang.gameObject.name = "Projectile" + Random.Range(0, 32768);
	
		//pass in owner to prevent attacking self...
		Boomerang.BroadcastMessage("setOwner", (this.transform).gameObject, SendMessageOptions.DontRequireReceiver);
		
	}
	
	//special attacks
	public virtual IEnumerator SpecialOn(){
		// Takes control from the player, stops the pet and spends the charge. After a fixed 2
		// seconds it hands control back, however long the clip is.
		Mode = GameplayMode.Special;
		GameController.PlayerActive = false; 
		PetTarget.MoveToTargetPosition = Pet.transform.position;
		//execute special attack
		print("---SPECIAL ATTACK---");
		
		SpecialAttackCharge = 0;
		Pet.animation.CrossFade(SpecialAttackAnimation[Elder].name, 0.2f);
		
		yield return new WaitForSeconds(2);
		SpecialAttackComplete();
		
	}
	
	public virtual void SpecialAttackDealDamage(){
		// The damage key depends on the form: the normal special key when Elder is 0, the Colossus
		// one otherwise. Range and damage come from values written by LevelUp.
		int SpecialRange = PlayerPrefs.GetInt(CharacterName + "SpecialRange");
		int SpecialDamage;
		
		if(Elder == 0)
			SpecialDamage = PlayerPrefs.GetInt(CharacterName + "SpecialDamage");
		else
			SpecialDamage = PlayerPrefs.GetInt(CharacterName + "ColossusSpecialDamage");
			
		new MessageAreaEffect(this.gameObject, SpecialRange, SpecialDamage, 20);
	}
	
	public virtual void SpecialAttackComplete(){
		Mode = GameplayMode.Normal;
		GameController.PlayerActive = true;
		AttackSlider.gameObject.SetActiveRecursively(false);
	}
	
	
	public virtual IEnumerator ElderOn(){
		// Mode stays Special after this coroutine, so the pet stays still until ElderIntroComplete
		// sets Normal.
		Mode = GameplayMode.Special;
		GameController.PlayerActive = false; 
		NormalMode.SetActiveRecursively(false);
		ElderMode.SetActiveRecursively(true);
		this.BroadcastMessage("SetDefaultMaterial");
		// The first attack in elder form is allowed at once.
		nextFire = Time.time;
		
		print("---ELDER ON---");
		
		ColossusCharge = 0;
		// Elder must be 1 before the animation and key-height lookups below so they use the elder
		// entries.
		Elder = 1;
		
		Pet = ElderMode;
		Pet.animation.CrossFade(ElderAnimation[Elder].name, 0.2f);
		
		// The elder shadow is twice the 0.1 scale restored by ElderEnd.
		ShadowObject.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		
		Instantiate(TransformEffect, CameraTarget.position, Quaternion.identity);
		
		
		//adjust pick up to be above head
		if(KeyObject.renderer.active == true){
					var tempY = KeyPositionY[Elder];
					var tempPos = KeyObject.transform.localPosition;
					tempPos.y = tempY;
					KeyObject.transform.localPosition = tempPos;
		}
		
		// Lasts the saved duration plus any perk modifier before reverting.
		yield return new WaitForSeconds(PlayerPrefs.GetFloat(CharacterName + "ColossusDuration") + ColossusDurationModifier);
		
		StartCoroutine(ElderEnd());
	}
	
	public virtual void ElderIntroComplete(){
		Mode = GameplayMode.Normal;
		GameController.PlayerActive = true; 
	}
	
	/// <summary>
	/// Also run from Awake and GateOut even when the pet is already in normal form, so the
	/// transform effect plays in those cases too. It never changes Mode.
	/// </summary>
	public virtual IEnumerator ElderEnd(){
		print("---ELDER END---");

		this.BroadcastMessage("FlashOut");
		
		yield return new WaitForSeconds (1);
		
		// Reset before indexing KeyPositionY so the key drops to the normal-form height.
		Elder = 0;
		GameController.PlayerActive = true; 
		NormalMode.SetActiveRecursively(true);
		ElderMode.SetActiveRecursively(false);
		
		Instantiate(TransformEffect, CameraTarget.position, Quaternion.identity);
		
		ShadowObject.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		
		Pet = NormalMode;
		
		//adjust pick up to be above head
		if(KeyObject.renderer.active == true){
					var tempY = KeyPositionY[Elder];
					var tempPos = KeyObject.transform.localPosition;
					tempPos.y = tempY;
					KeyObject.transform.localPosition = tempPos;
		}
	}

//Attack damage, this is called from the animation
	public virtual void TryAttack()
	{	
		// Without a target there is nothing to roll against.
		if (PetTarget.TargetObject == null)
			return;
		
		float Dodge;
		
		//Check if enemy
		if(PetTarget.TargetObject.GetComponent(typeof(EnemyController)) != null){
			Dodge = (PetTarget.TargetObject.GetComponent(typeof(EnemyController)) as EnemyController).DodgePercentage;
		}else{
			//otherwise must be destructable..
			Dodge = -100;
		}
		
		// The chance is attack plus perk minus the target's dodge, capped at 100. A target with no
		// EnemyController gets dodge -100, so 70 becomes 170, then 100, and always hits. A result
		// of 0 or below never hits.
		float AttackChance = AttackPercentage + AttackMod;
		AttackChance += -1 * Dodge;
		
		AttackChance = Mathf.Min(AttackChance, 100);
		
		print(AttackChance);

		// The int overload excludes the upper bound, so the roll is 0 to 99. For example, attack
		// 70 against dodge 50 gives a chance of 20, and the rolls 0 to 19 hit, which is 20 of the
		// 100 values.
		var HitCheck = UnityEngine.Random.Range (0, 100);
			
		if (HitCheck < AttackChance)
		{
			print("HIT");	
			DealDamage();
		}else{
			print("MISS");	
			DealMiss();
		}
	}
	
	public virtual void TryAttackProjectile(GameObject target)
	{	
		// The same roll as TryAttack, but against the given target, so it does not depend on
		// PetTarget.
		float Dodge;
		
		//Check if enemy
		if(target.GetComponent(typeof(EnemyController)) != null){
			
			Dodge = (target.GetComponent(typeof(EnemyController)) as EnemyController).DodgePercentage;
		}else{
			//otherwise must be destructable..
			Dodge = -100;
		}
		
		float AttackChance = AttackPercentage + AttackMod;
		AttackChance += -1 * Dodge;
		
		AttackChance = Mathf.Min(AttackChance, 100);
		
		print(AttackChance);

		var HitCheck = UnityEngine.Random.Range (0, 100);
			
		if (HitCheck < AttackChance)
		{
			print("HIT");	
			DealDamageProjectle(target);
		}else{
			print("MISS");	
			DealMissProjectle(target);
		}
	}
	
	public virtual void DealDamage()
	{
			//this can break so doing this before the check
			if (PetTarget.TargetObject == null)
				return;
			
			gameObject.BroadcastMessage("CameraShake", 0.1f);
			
			//Melee Sound
			gameObject.BroadcastMessage("HitSound");
			
			// Distance is checked again at hit time. If the target has moved out of reach, no
			// damage is dealt and the pet returns to Normal to close in again; the shake and sound
			// above still play.
			TargetDistance = Vector3.Distance (this.transform.position, PetTarget.TargetObject.transform.position);
			
		    if(TargetDistance > (attackDistance[Elder] + PetTarget.TargetBounds))
		    {
		    	Mode = GameplayMode.Normal;
		    }
		    else
		    {
		    	float tempDamage;
		    	
		    	// Both arguments are ints, so the integer overload returns a whole number and
		    	// excludes the top value. For example, damage 10 and VarDamage 4 give Range(8,
		    	// 12), which is 8 to 11. VarDamage 5 also gives 2 each side because of integer
		    	// division, and 0 or 1 gives exactly 10.
		    	if(Elder == 0)
		    		tempDamage = Random.Range(PlayerPrefs.GetInt(CharacterName + "MeleeDamage")-(PlayerPrefs.GetInt(CharacterName + "VarDamage")/2), PlayerPrefs.GetInt(CharacterName + "MeleeDamage")+(PlayerPrefs.GetInt(CharacterName + "VarDamage")/2));   
		    	else
		    		tempDamage = Random.Range(PlayerPrefs.GetInt(CharacterName + "ColossusDamage")-(PlayerPrefs.GetInt(CharacterName + "VarDamage")/2), PlayerPrefs.GetInt(CharacterName + "ColossusDamage")+(PlayerPrefs.GetInt(CharacterName + "VarDamage")/2));

		    	// Ceil leaves the whole-number roll as it is; the perk bonus is then added.
		    	tempDamage = Mathf.Ceil(tempDamage) + DamageMod;
		    	
		    	print(Elder);
				print(PlayerPrefs.GetInt(CharacterName + "MeleeDamage"));
				print(PlayerPrefs.GetInt(CharacterName + "ColossusDamage"));
				print(tempDamage);
				
		    	PetTarget.TargetObject.SendMessage("TakeDamage", tempDamage, SendMessageOptions.DontRequireReceiver);
		    }
	}
	
	public virtual void DealDamageProjectle(GameObject target){
			
			gameObject.BroadcastMessage("CameraShake", 0.1f);
			
			//Melee Sound
			gameObject.BroadcastMessage("HitSound");
		    	
		    	// Same integer roll as melee but from ProjectileDamage, with no form variant and
		    	// no reach check.
		    	float tempDamage = Random.Range(PlayerPrefs.GetInt(CharacterName + "ProjectileDamage")-(PlayerPrefs.GetInt(CharacterName + "VarDamage")/2), PlayerPrefs.GetInt(CharacterName + "ProjectileDamage")+(PlayerPrefs.GetInt(CharacterName + "VarDamage")/2));

		    	tempDamage = Mathf.Ceil(tempDamage) + DamageMod;
				
		    	target.SendMessage("TakeDamage", tempDamage, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void DealMiss(){

		// No null check: this relies on TryAttack having just confirmed the target exists.
		PetTarget.TargetObject.SendMessage("TakeMiss", SendMessageOptions.DontRequireReceiver);
		
		gameObject.BroadcastMessage("MissSound");
	}

	public virtual void DealMissProjectle(GameObject target){

		target.SendMessage("TakeMiss", SendMessageOptions.DontRequireReceiver);
		
		gameObject.BroadcastMessage("MissSound");
	}
	
    public virtual void TakeMiss()
    {
        // Called when an enemy's attack on the pet misses, to show floating text.
        Transform textObj = Instantiate(TextDamage, TextHelper.position, Quaternion.identity) as Transform;
        textObj.SendMessage("SetTextAmount", "MISS");
    }
	
	//Damage, called from enemy or destructable
	public virtual void TakeDamage(float damage)
	{
	   	// Ignored once dead, so death handling runs only once.
	   	if(Mode == GameplayMode.Dead)
	   		return;
	   	
	   	// Hit points are stored only in preferences, and nothing stops them going below 0.
	   	float currentHitPoints = PlayerPrefs.GetFloat(CharacterName + "CurrentHitPoints");
	   	currentHitPoints -= damage;
	   	
	   	PlayerPrefs.SetFloat(CharacterName + "CurrentHitPoints", currentHitPoints);
	   		
	    Transform textObj = Instantiate(TextDamage, TextHelper.position, Quaternion.identity) as Transform;
        textObj.SendMessage("SetTextAmount", "" + -damage);	
	    	
		//flash red or white
	    BroadcastMessage("FlashObjectMaterial");
	   	GameGUI.SendMessage("FlashScreenDamage");
	   	
	   	// The GUI gets a 0 to 1 fraction; for example, 30 of 120 sends 0.25.
	   	GameGUI.SendMessage("UpdatePlayerHealth", PlayerPrefs.GetFloat(CharacterName + "CurrentHitPoints")/PlayerPrefs.GetInt(CharacterName + "MaxHitPoints"));
		
	   	if (PlayerPrefs.GetFloat(CharacterName + "CurrentHitPoints") <= 0)
	   	{	
	   		print("--Death Event---");
	   		// Dead mode makes GetMode and Blink do nothing, so the death clip and eye texture
	   		// stay.
	   		Mode = GameplayMode.Dead;
			//death anim
				Pet.animation.Play(DeathAnimation[Elder].name, PlayMode.StopAll);
				
				ShadowObject.gameObject.SetActiveRecursively(false);
				EyeMaterial.SetTexture("_MainTex", eyeTexture[1]);
				AttackSlider.gameObject.SetActiveRecursively(false);
				audio.volume = 0;
				
				new MessagePlayerDeath();
		}
	}
	
	public virtual void Heal(float healAmount)
	{
		float currentHitPoints = PlayerPrefs.GetFloat(CharacterName + "CurrentHitPoints");
	   	currentHitPoints += healAmount;
	   	//Clamp
		currentHitPoints = Mathf.Clamp(currentHitPoints, 0, PlayerPrefs.GetInt(CharacterName + "MaxHitPoints"));
	   	PlayerPrefs.SetFloat(CharacterName + "CurrentHitPoints", currentHitPoints);
		
		
                Transform textObj = Instantiate(TextHeal, TextHelper.position, Quaternion.identity) as Transform;
                textObj.SendMessage("SetTextAmount", "+" + healAmount);
                
               
			//Update Text
			GameGUI.SendMessage("UpdatePlayerHealth", PlayerPrefs.GetFloat(CharacterName + "CurrentHitPoints")/PlayerPrefs.GetInt(CharacterName + "MaxHitPoints"));
	}
	
	public virtual void GainXP(float XPAmount)
	{
		// XP lives in preferences and is read, changed and written on every call.
		float tempCurrXP = PlayerPrefs.GetFloat(CharacterName + "CurrentXP");
		
		tempCurrXP += XPAmount;
		
		PlayerPrefs.SetFloat(CharacterName + "CurrentXP", tempCurrXP);
		
		print("---PLAYER XP---" + tempCurrXP);
		
            Transform textObj = Instantiate(TextXP, TextHelper.position, Quaternion.identity) as Transform;
            textObj.SendMessage("SetTextAmount", "+" + XPAmount); 
		
		//Level Up
			if(tempCurrXP >= PlayerPrefs.GetInt(CharacterName + "MaxXP"))
			{
				
				Level = PlayerPrefs.GetInt(CharacterName + "Level");
				Level++;
				PlayerPrefs.SetInt(CharacterName + "Level", Level);
				LevelUp();
				new MessagePlayerLevelUp();
			}
			
		//Update Text
		GameGUI.SendMessage("UpdatePlayerXP", PlayerPrefs.GetFloat(CharacterName + "CurrentXP")/PlayerPrefs.GetInt(CharacterName + "MaxXP"));
	}
	
	public virtual void _StatMod(MessageStatMod msg)
    {
        // Additive and unbounded. An unknown stat type changes nothing, but the GUI is still told
        // to refresh.
        switch(msg.statType)
        {
            case "Dodge":
                DodgeMod += msg.statAmount;
                break;
            case "Attack":
                AttackMod += msg.statAmount;
                break;
            case "Damage":
                DamageMod += msg.statAmount;
                break;
        }
        //Update Stats
        GameGUI.SendMessage("UpdateStats");
    }
	
	public virtual void LevelUp()
	{
		// Level n reads element n-1 of each stat array, so level 1 uses index 0. The arrays must
		// hold at least as many entries as the highest level reached.
		int CharacterLevel = PlayerPrefs.GetInt(CharacterName + "Level");
		
		//Update Player Stats
		//Health
		PlayerPrefs.SetInt(CharacterName + "Health", PlayerPrefsX.GetIntArray(CharacterName + "MaxHitPointsX")[CharacterLevel-1]);
		
		//Attack
		PlayerPrefs.SetInt(CharacterName + "Attack", PlayerPrefsX.GetIntArray(CharacterName + "AttackX")[CharacterLevel-1]);
		
		//Dodge
		PlayerPrefs.SetInt(CharacterName + "Dodge", PlayerPrefsX.GetIntArray(CharacterName + "DodgeX")[CharacterLevel-1]);
		
		//Attack Rate
		PlayerPrefs.SetFloat(CharacterName + "AttackRate", PlayerPrefsX.GetFloatArray(CharacterName + "AttackRateX")[CharacterLevel-1]);
		
		//Attack Rate Range
		PlayerPrefs.SetFloat(CharacterName + "AttackRateRange", PlayerPrefsX.GetFloatArray(CharacterName + "AttackRateRangeX")[CharacterLevel-1]);
		
		//Colossus Charge
		PlayerPrefs.SetFloat(CharacterName + "ColossusCharge", PlayerPrefsX.GetFloatArray(CharacterName + "ColossusChargeX")[CharacterLevel-1]);
		
		//Special Charge
		PlayerPrefs.SetFloat(CharacterName + "SpecialCharge", PlayerPrefsX.GetFloatArray(CharacterName + "SpecialChargeX")[CharacterLevel-1]);
		
		//Colossus Duration
		PlayerPrefs.SetFloat(CharacterName + "ColossusDuration", PlayerPrefsX.GetFloatArray(CharacterName + "ColossusDurationX")[CharacterLevel-1]);
		
		//VarDamage
		PlayerPrefs.SetInt(CharacterName + "VarDamage", PlayerPrefsX.GetIntArray(CharacterName + "VarDamageX")[CharacterLevel-1]);
		
		//ProjectileDamage
		PlayerPrefs.SetInt(CharacterName + "ProjectileDamage", PlayerPrefsX.GetIntArray(CharacterName + "ProjectileDamageX")[CharacterLevel-1]);
		
		//MeleeDamage
		PlayerPrefs.SetInt(CharacterName + "MeleeDamage", PlayerPrefsX.GetIntArray(CharacterName + "MeleeDamageX")[CharacterLevel-1]);
		
		//SpecialDamage
		PlayerPrefs.SetInt(CharacterName + "SpecialDamage", PlayerPrefsX.GetIntArray(CharacterName + "SpecialDamageX")[CharacterLevel-1]);
		
		//SpecialRange
		PlayerPrefs.SetInt(CharacterName + "SpecialRange", PlayerPrefsX.GetIntArray(CharacterName + "SpecialRangeX")[CharacterLevel-1]);
		
		//ColossusDamage
		PlayerPrefs.SetInt(CharacterName + "ColossusDamage", PlayerPrefsX.GetIntArray(CharacterName + "ColossusDamageX")[CharacterLevel-1]);
		
		//ColossusSpecialDamage
		PlayerPrefs.SetInt(CharacterName + "ColossusSpecialDamage", PlayerPrefsX.GetIntArray(CharacterName + "ColossusSpecialDamageX")[CharacterLevel-1]);
		
		//MaxHitPoints
		PlayerPrefs.SetInt(CharacterName + "MaxHitPoints", PlayerPrefsX.GetIntArray(CharacterName + "MaxHitPointsX")[CharacterLevel-1]);
		// Hit points are refilled to the new maximum.
		PlayerPrefs.SetFloat(CharacterName + "CurrentHitPoints", float.Parse(PlayerPrefsX.GetIntArray(CharacterName + "MaxHitPointsX")[CharacterLevel-1].ToString()));
		GameGUI.SendMessage("UpdatePlayerHealth", PlayerPrefs.GetFloat(CharacterName + "CurrentHitPoints")/PlayerPrefs.GetInt(CharacterName + "MaxHitPoints"));
		
		//Reset XP
		PlayerPrefs.SetFloat(CharacterName + "CurrentXP", 0);
		
		//MaxXP
		PlayerPrefs.SetInt(CharacterName + "MaxXP", PlayerPrefsX.GetIntArray(CharacterName + "MaxXPX")[CharacterLevel-1]);
		
		//Update Attack Rate
		AttackRate = PlayerPrefs.GetFloat(CharacterName + "AttackRate");
		
		//Update Attack Rate Range
		AttackRateRange = PlayerPrefs.GetFloat(CharacterName + "AttackRateRange");
		
		//Update Colossus Charge
		ColossusChargeRate = PlayerPrefs.GetFloat(CharacterName + "ColossusCharge");
		
		//Update Special Charge
		SpecialAttackChargeRate = PlayerPrefs.GetFloat(CharacterName + "SpecialCharge");
		
		Level = PlayerPrefs.GetInt(CharacterName + "Level");

	}
	
	//Clean
	public virtual void GetDirty(float amount)
	{
		// Cleanliness stays between 0 and 1.
		Cleanliness -= amount;
		Cleanliness = Mathf.Clamp01(Cleanliness);
			
		// Splits 0 to 1 into fifths: 0.39 gives floor(1.95)+1 = 2, and exactly 1 gives 6.
		DirtyAmount = (Mathf.FloorToInt(Cleanliness*5) + 1);
		
		// The preference and material change only at a bucket boundary, so in between, the saved
		// value and the look lag behind the in-memory value.
		if(DirtyAmount != OldDirtyAmount){
			print("--DIRTY CHANGE---");
			PlayerPrefs.SetFloat(CharacterName + "Cleanliness", Cleanliness);
			PetMaterial.SetFloat("_CleanAmount", Cleanliness);
		}
		
		OldDirtyAmount = DirtyAmount;
	}
	
	public virtual void SetDirtyMaterial()
	{
		// Applies the saved value, which can differ from the in-memory Cleanliness between bucket
		// changes.
		PetMaterial.SetFloat("_CleanAmount", PlayerPrefs.GetFloat(CharacterName + "Cleanliness"));
	}
	
	public virtual void GetClean(float amount)
	{
		// Sets an absolute value rather than adding one, and saves it at once.
		Cleanliness = amount;
		PlayerPrefs.SetFloat(CharacterName + "Cleanliness", amount);
		PetMaterial.SetFloat("_CleanAmount", amount);
	}
	
	
	public virtual void GetHungry(float amount)
	{
		Hunger -= amount;
		Hunger = Mathf.Clamp01(Hunger);
		
		// Splits into thirds: 0.5 gives floor(1.5)+1 = 2. Only the preference is updated at a
		// change, because hunger has no material.
		HungerAmount = (Mathf.FloorToInt(Hunger*3) + 1);
		
		if(HungerAmount != OldHungerAmount){
			print("--HUNGER CHANGE---");
			PlayerPrefs.SetFloat(CharacterName + "Hunger", Hunger);
		}
		
		OldHungerAmount = HungerAmount;
	}
	
	public virtual void GetFull(float amount)
	{
		// Like GetClean, sets an absolute value and saves it at once.
		Hunger = amount;
		PlayerPrefs.SetFloat(CharacterName + "Hunger", amount);
	}
	
	//Portal
	public virtual void GateIn(Transform trans)
	{
		print(this.transform.position);
		
		// A second GateIn before GateOut overwrites this return pose.
		LastPlayerPos = this.transform.position;
		LastPlayerRot = this.transform.rotation;
		
		this.transform.position = trans.position;
		this.transform.rotation = trans.rotation;
		
		// Resets the goal so the pet does not walk back toward where it came from.
		PetTarget.MoveToTargetPosition = this.transform.position; 
	}
	
	public virtual void GateOut()
	{
		//Force Elder Off
		StartCoroutine(ElderEnd());
		
		this.transform.position = LastPlayerPos;
		this.transform.rotation = LastPlayerRot;
		
		PetTarget.MoveToTargetPosition = this.transform.position; 
	}
	

	//Key
	public virtual void AquireKey()
	{
		// Shows the key above the head at the current form's height; ElderOn and ElderEnd move it
		// when the form changes.
		HasKey = true;
		print(HasKey);
		KeyObject.renderer.active = true;
		
		//adjust pick up to be above head
		var tempY = KeyPositionY[Elder];
		var tempPos = KeyObject.transform.localPosition;
		tempPos.y = tempY;
		KeyObject.transform.localPosition = tempPos;
	}
	
	public virtual void _Teleport(MessageTeleport msg)
	{
		print("---Pet Teleport---");
		print(this.transform.position);	
		
		
		// Clears the movement goal to the current position so the pet stays where it now is.
		PetTarget.MoveToTargetPosition = this.transform.position;
	}

	//Sound Controls
	public virtual void AdjustSoundVolume(){
		// Takes effect on the next walking frame, since MoveTowardsTarget sets the volume every
		// frame.
		SoundVolumeMod = PlayerPrefs.GetFloat("SoundVolume");
	}
	
	public virtual void OnCollisionEnter()
	{
		print("---COLLISION---");
	}
	
	public virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// Boundary, Interactive and Door hits all stop walking by setting the goal to the current
		// position.
		if (hit.gameObject.CompareTag("Boundary") ||
			hit.gameObject.CompareTag("Interactive"))
		{
			PetTarget.MoveToTargetPosition = this.transform.position;
		}
		
		if (hit.gameObject.CompareTag("Door"))
		{
			PetTarget.MoveToTargetPosition = this.transform.position;
			
			// A key is used up on the first Door touched. Without one, the door only stops the
			// pet. SendMessage without options expects an OpenDoor receiver on the door.
			if(HasKey)
			{
				print("--Open Door---");
				HasKey = false;
				KeyObject.renderer.active = false;
				hit.gameObject.SendMessage("OpenDoor");
			}
		}
	}
	
}
