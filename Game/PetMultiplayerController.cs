/*
 * Drives one pet in a two-device match. FixedUpdate switches on Mode to walk, hop or fight toward
 * a target, while other scripts set that target through ChangeLookAtTransform and trigger attacks,
 * damage, healing and power-ups by message. In DealDamage only the pet named Player sends damage
 * to its target, and only that pet copies targets from PetTarget, so the other copy on this device
 * just mirrors motion and animation. The static Elder flag picks slot 0 or 1 of the per-form
 * arrays, and the static AttackCharge meter fills each physics step and pays for the Elder and
 * special powers. Health and XP are shown on two HUD sliders found by name at start.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class PetMultiplayerController : MonoBehaviour
{
    public GameObject AdventureGUI;

    // Pet Object to work with
    public GameObject Pet;
    public GameObject NormalMode;
    public GameObject ElderMode;

    public GameObject EyeRight;
    public GameObject EyeLeft;
    
    // Animations
    public AnimationClip[] IdleAnimations;
    /// <summary>
    /// Like IdleAnimations, these arrays are read at index Elder, so each needs slots 0 and 1 once
    /// the Elder form can be entered.
    /// </summary>
    public AnimationClip[] WalkAnimation;
    public AnimationClip[] FireAnimation;
    public AnimationClip[] DamageAnimation;
    public AnimationClip[] MeleeAnimation;
    
    // Movement Variables
    public float[] onGroundSpeed;
    /// <summary>
    /// Jump reads only slot 0 of these two, in either form.
    /// </summary>
    public int[] defaultJumpAmount;
    public int[] jumpAmountVariation;
    public float[] JumpDistance;
    /// <summary>
    /// Multiplies Time.deltaTime in the Slerp toward the move target; larger values turn faster.
    /// </summary>
    public float rotationDamping;
    
    // Combat Variables
    public float[] attackRadius;
    public float[] attackDistance;
    public float[] damageAmount;
    
    UISlider HealthSlider;
    public float TotalHitPoints = 120;
    float HitPoints;
    
    UISlider XPSlider;
    /// <summary>
    /// Loaded from preferences in Start and shown as XP/NextLevel; for example, 250 of 500 fills
    /// half the bar.
    /// </summary>
    float XP;
    float NextLevel = 500;
    
    //Gameplay HUD objects
    public Transform TextHelper;
    public Transform TextDamage;
    public Transform TextHeal;
    public Transform TextXP;
    public LayerMask attackLayerMask;

    public Transform HeadBone;
    public Transform MeleeObj;
    public Transform SpellObj;
    public Transform FireAttack;
    public float fireRate = 0.6f;
    float nextFire = 0;
    public Transform TransformEffect;

    /// <summary>
    /// Static, so the meter is shared by every pet instance and is spent by both ElderOn and
    /// SpecialOn.
    /// </summary>
    [NonSerialized]
    static public float AttackCharge;
    /// <summary>
    /// Added once per FixedUpdate: at the default 0.02 s physics step that is 0.015 per second, so
    /// an empty meter fills in about 67 seconds.
    /// </summary>
    float AttackChargeRate = 0.0003f;

    Transform ProjectileObj;

    float animTimer = 0.0f;           // when the timer will next fire
    float animIntervalRate;           // the duration between timer cycles
    int randomAnim = 0;              // randomAnim to select a animation   
    int randomAnimOld = 0;
    AnimationClip currentAnim;

    float blinkTimer = 0.0f;          // when the timer will next fire
    float blinkIntervalRate;          // the duration between timer cycles    
    
    bool onGround = true;
    bool jumping = false;
    float landingTime = 0.0f;
    float jumpInterval = 0.0f;
    
    Vector3 attackPos;
    
    //Activity
    [NonSerialized]
    static public int Elder;
    [NonSerialized]
    static public GameObject LaserActivity;
    [NonSerialized]
    static public GameObject BallActivity;
    [NonSerialized]
    static public GameObject FeedActivity;
    [NonSerialized]
    static public GameObject PettingActivity;
    
    //AI
    float TargetDistance = 0;
    [NonSerialized]
    public static int Level = 3;  
    GameObject EnemyContainer;
    
    //Mode State
    public GameplayMode Mode = GameplayMode.Normal;
    
    //Combat Mode State
    public CombatModeEnum CombatMode = CombatModeEnum.Melee;
    
    //Multiplayer
    public NetworkView NetworkObj;
    public SpriteText TextName;
    public string NetworkID;

    CharacterController controller;
    public Vector3 LookAtTarget;
    public Vector3 MoveToTargetPosition;
    public GameObject TargetObject;
    /// <summary>
    /// Extra reach added to attackDistance in the range tests. It is reset to 0 in Start and copied
    /// from PetTarget on each new target.
    /// </summary>
    public float TargetBounds;
    
    //////////////////////////
    //Start
    //////////////////////////
    
    public void Start () {
		//Codex
        if (!PlayerPrefs.HasKey("Akodomite"))
        {
            // Runs on the first run only and seeds the saved counters, with Level at 1 and the
            // rest at 0.
            PlayerPrefs.SetInt("Akodomite", 0);
            PlayerPrefs.SetInt("Coins", 0);
            PlayerPrefs.SetInt("Level", 1);
            PlayerPrefs.SetInt("XP", 0);
            PlayerPrefs.SetInt("HitPoints", 0);
        }

        // The pet starts in the normal form; ElderOn later swaps which model is active.
        ElderMode.SetActiveRecursively(false);
        
        //HUD
        HealthSlider = (UISlider)GameObject.Find("Slider_PlayerHealth").GetComponent(typeof(UISlider));
        XPSlider = (UISlider)GameObject.Find("Slider_PlayerXp").GetComponent(typeof(UISlider));
        
        //Movement
        LookAtTarget = Camera.main.transform.position; //Set the Look at to be the same as the FPS Camera
        MoveToTargetPosition = transform.position;
        // Only the local pet publishes its starting spot to PetTarget.
        if (name == "Player")
            PetTarget.MoveToTargetPosition = MoveToTargetPosition;
                
        //Animations
        animIntervalRate = 2.0f;
        animTimer = Time.time + animIntervalRate;
        randomAnimOld = 0;
        
        blinkIntervalRate = 0.5f;
        blinkTimer = Time.time + blinkIntervalRate;
        
        LaserActivity = GameObject.Find("Laser");
        BallActivity = GameObject.Find("Ball");
        FeedActivity = GameObject.Find("Feed");
        PettingActivity = GameObject.Find("Petting");
        
        // The network view id as text, built by concatenating it with an empty string.
        NetworkID = string.Empty + NetworkObj.viewID;
        
        //Character Controller
        controller = (CharacterController)GetComponent(typeof(CharacterController));
        
        //Lock Location
        TargetBounds = 0;
        
        XP = PlayerPrefs.GetInt("XP");
        //Focus HUD
        XPSlider.Value = (XP/NextLevel);
        
        print(PlayerPrefs.GetInt("XP"));
        print(XP/NextLevel);
        
        // Health starts full; the saved HitPoints preference is not read here.
        HitPoints = TotalHitPoints;
        HealthSlider.Value = (HitPoints/TotalHitPoints);
        EnemyContainer = GameObject.Find("EnemyContainer");
        
        
    }
   
    ////////////////
    //MODE ROUTER
    ////////////////
    
    public void FixedUpdate () {
        // Normal, Laser, Ball and Petting walk with MoveTowardsTarget, Feed hops with physics
        // forces, and Combat fights. A mode without a case does nothing here.
        switch (Mode) {
            case GameplayMode.Normal:
                MoveTowardsTarget();
                break;
            case GameplayMode.Laser:
                MoveTowardsTarget();
                break;
            case GameplayMode.Ball:
                MoveTowardsTarget();
                break;
            case GameplayMode.Feed:
                JumpTowardsTarget();
                break;
            case GameplayMode.Petting:
                MoveTowardsTarget();
                break;            
            case GameplayMode.Combat:
                AttackTarget();
                break;   
        }
        
        // Clamping keeps the meter in 0..1 and pulls it back to 0 if a power spent more than was
        // stored; for example, 0.3 minus 0.5 becomes 0.
        AttackCharge += AttackChargeRate;
        AttackCharge = Mathf.Clamp01(AttackCharge);
        
        // Zeroes pitch, then roll, of the Euler angles on every step, so only yaw remains after
        // any tilt from LookAt or physics.
        Vector3 angles = transform.rotation.eulerAngles;
        angles.x = 0;
        transform.rotation = Quaternion.Euler(angles);
        angles = transform.rotation.eulerAngles;
        angles.z = 0;
        transform.rotation = Quaternion.Euler(angles);
        
        
    }

    ////////////////

    public void HitTrigger () {
        // Forwards a trigger hit to the activity object for the current mode, found by name in
        // Start; Normal ignores it and Combat has no case.
        switch (Mode) {
            case GameplayMode.Normal:
                return;      
            case GameplayMode.Laser:
                LaserActivity.SendMessage("HitTrigger");
                break;
            case GameplayMode.Ball:
                BallActivity.SendMessage("HitTrigger");
                break;
            case GameplayMode.Feed:
                FeedActivity.SendMessage("HitTrigger");
                break;            
            case GameplayMode.Petting:
                PettingActivity.SendMessage("HitTrigger");
                break;    
                
        }
    }

    //////////////////

    public void AttackTarget () {
        //target destroyed?
        if (TargetObject == null) {
            // With the target gone, the pet keeps its current spot as the goal and returns to
            // Normal, so the next step idles.
            MoveToTargetPosition = transform.position;
            Mode = GameplayMode.Normal;
        } else {
            transform.LookAt(TargetObject.transform);
            TargetDistance = Vector3.Distance(transform.position, TargetObject.transform.position);
            
            // Each attack pushes nextFire fireRate seconds ahead, so with 0.6 at most one attack
            // starts every 0.6 seconds.
            if (Time.time > nextFire){
            nextFire = Time.time + fireRate;

                switch (CombatMode){
                    case CombatModeEnum.Melee:
                        // Melee only plays the animation; the hit itself is applied separately in
                        // DealDamage.
                        MeleeAttack();
                        break;
                        
                    case CombatModeEnum.Ranged:
                        Pet.animation.CrossFade(MeleeAnimation[Elder].name, 0.05f);

                        // The projectile is spawned at the pet, turned by its prefab rotation
                        // times the pet's heading, and left without a parent.
                        Transform ProjectileObj = (Transform)Instantiate(FireAttack);
                        ProjectileObj.parent = null;
                        ProjectileObj.transform.position = transform.position;
                        ProjectileObj.transform.rotation = ProjectileObj.transform.rotation * transform.rotation;
                        
                        // A random suffix from 0 to 32767 names the projectile, and every script
                        // on it is told the owner's name; receivers are optional.
                        ProjectileObj.gameObject.name = "Projectile" + UnityEngine.Random.Range(0,32768);
                        ProjectileObj.BroadcastMessage("setOwner", transform.transform.gameObject.name, UnityEngine.SendMessageOptions.DontRequireReceiver );
                        
                        
                        
                        Rigidbody projectile;
                        projectile = (Rigidbody)ProjectileObj.GetComponentInChildren(typeof(Rigidbody));
                        projectile.active = false;

                        
                        break;
                }
            }
            // Idle is queued to play once the current animations complete, so the pet falls back
            // to idle between swings.
            Pet.animation.CrossFadeQueued(IdleAnimations[Elder].name, 0.2f, QueueMode.CompleteOthers);

        }

    }
    
    public void MeleeAttack() {
        Pet.animation.CrossFade(MeleeAnimation[Elder].name, 0.05f);
    }
        
    public void DealDamage () {
        if ( TargetObject == null) {
            return;
        }
                
        TargetDistance = Vector3.Distance(transform.position, TargetObject.transform.position);
        
        // Uses the same reach as MoveTowardsTarget, attackDistance plus TargetBounds; for example,
        // 2 plus 1 allows hits up to 3 units away.
        if (TargetDistance <= attackDistance[Elder]+TargetBounds){
        
            //Calculate where the attack sphere will be based on the current heading
            Vector3 meleeDirection = transform.TransformDirection(Vector3.forward) * attackDistance[Elder];
            attackPos = transform.position + meleeDirection;
            
            // A trigger object of radius attackRadius is placed attackDistance ahead along the
            // pet's facing.
            Transform meleeObj = (Transform) Instantiate( MeleeObj, attackPos, Quaternion.identity );
            MeleeTrigger meleeScript = (MeleeTrigger) meleeObj.gameObject.GetComponent ( typeof(MeleeTrigger) );
	        meleeScript.size = attackRadius[Elder];	
            
            // Damage is a random float from half to one and a half times damageAmount, rounded up;
            // damageAmount 20 gives Range(10, 30) and a whole number from 10 to 30.
            var damage = UnityEngine.Random.Range(damageAmount[Elder]/2, damageAmount[Elder]+(damageAmount[Elder]/2));
            //Round Up
            damage = Mathf.Ceil(damage);
            
            // Only this device's own pet deals the damage; the partner's pet here only shows its
            // hit, which comes from the partner's device.
            if (name == "Player")
                TargetObject.SendMessage("TakeDamage", damage, UnityEngine.SendMessageOptions.DontRequireReceiver);
        } else {
            // Out of reach ends combat; the next MoveTowardsTarget walks back and re-enters Combat
            // once the pet is close enough.
            Mode = GameplayMode.Normal;
        }
    }
    
    public void TakeDamage (float damage) {
             
        HitPoints -= damage;
             
        Transform TextObj = (Transform)Instantiate(TextDamage, TextHelper.position, Quaternion.identity);
        // The floating text shows the loss as a negative number, so damage 12 prints -12.
        TextObj.SendMessage("SetTextAmount", string.Empty + (-damage));  
       
        // Calls FlashObjectMaterial on this object and all its children; BroadcastMessage without
        // options expects a receiver.
        BroadcastMessage("FlashObjectMaterial");
        
        if (HitPoints <= 0) {
            // At zero or below, the current scene is loaded again.
            Application.LoadLevel(Application.loadedLevelName);
        }

        HealthSlider.Value = (HitPoints/TotalHitPoints);
    }
    
    public void Heal (float healAmount) {
        HitPoints += healAmount;
	    // Healing is clamped to 0..TotalHitPoints, and the health bar shows it.
	    HitPoints = Mathf.Clamp (HitPoints, 0, TotalHitPoints);
        // For example, 110 of 120 healed by 30 becomes 120 and the bar shows 1.0, while the text
        // below prints the passed amount, +30.
        HealthSlider.Value = (HitPoints/TotalHitPoints);
        Transform TextObj = (Transform)Instantiate(TextHeal, TextHelper.position, Quaternion.identity);
        
        TextObj.SendMessage("SetTextAmount", "+" + healAmount);
    }
    
    public void GainXP (float XPAmount) {
        
    }
    
    
//////////////////
//Target Behaviour
//////////////////    

    // Sent with each new target and the point to look at. The local pet ("Player") also takes the target that
    // AdventureMultiplayerController put in PetTarget, as player2Action sets the partner's pet's own.
    public void ChangeLookAtTransform (Vector3 lookAt) {
        LookAtTarget = lookAt;
        if (name != "Player")
            return;
        Mode = GameplayMode.Normal;
        TargetObject = PetTarget.TargetObject;
        MoveToTargetPosition = PetTarget.MoveToTargetPosition;
        TargetBounds = PetTarget.TargetBounds;
    }

    public void OnDrawGizmos () {
        Gizmos.color = Color.green;
        if (TargetObject) {
            Debug.DrawLine(transform.position, TargetObject.transform.position, Color.red);
        } 
        
    }     
    
    //Fixed Move within Range
    public void MoveTowardsTarget() {
        
        // if a object gameobject is set, find it's move to target position
        if (TargetObject) {
            // A live target object overrides the stored point, so the pet follows it as it moves.
            MoveToTargetPosition = TargetObject.transform.position;      
        } 
        
        TargetDistance = Vector3.Distance(transform.position, MoveToTargetPosition);
        
        // Inside reach, only the Enemy and Destructable tags start Combat; a target with any other
        // tag is walked to like a plain point.
        if ((TargetDistance < (attackDistance[Elder]+TargetBounds)) && TargetObject) {
            
            if (TargetObject.tag == "Enemy") {
                Mode = GameplayMode.Combat;
                return;
            }
            
            if (TargetObject.tag == "Destructable") {
                // Setting nextFire to now lets the first swing at a Destructable start on the next
                // physics step, while an Enemy keeps any remaining cooldown.
                nextFire = Time.time;
                Mode = GameplayMode.Combat;
                return;
            }
        }       
        
        
        // check for fixed move distance
        if (TargetDistance > 1) {            
            // Rotate    
            var lookRotation = Quaternion.LookRotation(MoveToTargetPosition - transform.position);
            var smoothness = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * rotationDamping);
            transform.rotation = smoothness;            
            
            // move the character
            var forward = transform.TransformDirection(Vector3.forward);
	        // SimpleMove takes a speed in units per second and applies gravity itself.
	        controller.SimpleMove(forward * onGroundSpeed[Elder]);
            
            // play walking animation
            Pet.animation.CrossFade(WalkAnimation[Elder].name, 0.2f);
        } else {
            Pet.animation.CrossFade(IdleAnimations[Elder].name, 0.2f);
        }
                
    }
    
    //Bump and Grind
    public void JumpTowardsTarget() {
        
        // Height is dropped from the distance test, so a target straight above counts as reached
        // and leads to the jump branch.
        Vector3 MoveToTargetPositionFlat = new Vector3(MoveToTargetPosition.x, 0 , MoveToTargetPosition.z);
        TargetDistance = Vector3.Distance(new Vector3(transform.position.x, 0, transform.position.z), MoveToTargetPositionFlat);
        
        // check for fixed move distance
        if (TargetDistance >= 1) {        
            // Rotate    
                var lookRotation = Quaternion.LookRotation(MoveToTargetPositionFlat - transform.position);
                var smoothness = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 1);
                transform.rotation = smoothness;
    
                // move the character
                rigidbody.AddRelativeForce(Vector3.forward * (onGroundSpeed[Elder]*0.5f));
            
            // play walking animation
            Pet.animation.CrossFade(WalkAnimation[Elder].name, 0.2f);
        } else {
            float distanceY = MoveToTargetPosition.y - transform.position.y;
            
            // Jumps only when the target is more than 0.3 higher, the pet is on the ground, and
            // landingTime plus jumpInterval has passed.
            if (distanceY > 0.30) {
                if ((onGround) && (Time.time > landingTime + jumpInterval)) {
                    Jump();
                }
                
                Pet.animation.CrossFade(IdleAnimations[Elder].name, 0.2f);
            }
        }
            
    }
        
    public void RotateTowardsTarget() {
        
        // rotate.
        transform.LookAt(MoveToTargetPosition); 
        // After LookAt, the x and z components of the local rotation quaternion are zeroed one at
        // a time.
        Quaternion localRotation = transform.localRotation;
        localRotation.x = 0;
        transform.localRotation = localRotation;
        localRotation = transform.localRotation;
        localRotation.z = 0;
        transform.localRotation = localRotation;
    }
    
    public void Jump () {
        RotateTowardsTarget();
        // The int overload of Random.Range excludes the top value, so 300 with variation 50 gives
        // a force from 250 to 349.
        var jump = UnityEngine.Random.Range(defaultJumpAmount[0] - jumpAmountVariation[0], defaultJumpAmount[0] + jumpAmountVariation[0]);
        rigidbody.AddForce (Vector3.up * jump);
        // Blocks further jumps from JumpTowardsTarget while onGround stays false.
        onGround = false;        
    }
    
    /////////////////
    //Elder Powerups
    ///////////////// 
    
    public IEnumerator ElderOn () {
        print("HEAL!!");
        AttackCharge -= 0.5f;
	    // Setting Elder to 1 moves the Elder-indexed reads to slot 1 and points Pet at the Elder
	    // model. Because Elder is static, both pets on this device switch together.
	    Elder = 1;
        NormalMode.SetActiveRecursively(false);
        ElderMode.SetActiveRecursively(true);
        
        Pet = ElderMode;   
        
        Instantiate(TransformEffect, transform.position, Quaternion.identity);
        
        // The ten-second wait, and then ElderEnd, happen only when this runs as a coroutine.
        yield return new WaitForSeconds(10);
        ElderEnd();
    }
    
    public void ElderEnd () {
        print("ELDER END!");
	    Elder = 0;
        NormalMode.SetActiveRecursively(true);
        ElderMode.SetActiveRecursively(false);
        
        Pet = NormalMode; 
    }
    
    public void SpecialOn () {
        print("SPECIAL ATTACK!");
        AttackCharge -= 0.2f;
        
        Transform SpellSphere = (Transform)Instantiate(SpellObj, transform.position, Quaternion.identity);
            
        float distance = 0;
        // Every CharacterController under EnemyContainer closer than 10 units gets 50 damage
        // through TakeDamage; each must define it, because SendMessage expects a receiver.
        Component[] AllEnemyObj = EnemyContainer.GetComponentsInChildren(typeof(CharacterController));
        for (int i = 0, l = AllEnemyObj.Length; i < l; i++) {
    	    distance = Vector3.Distance(transform.position, AllEnemyObj[i].transform.position);
    	    if (distance < 10){
                AllEnemyObj[i].gameObject.SendMessage("TakeDamage", 50);
            }
        }
    }
}
