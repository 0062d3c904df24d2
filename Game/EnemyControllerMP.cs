/*
 * Drives a networked enemy that picks the nearer of the two player transforms, walks toward it and
 * plays walk, attack or idle animations. FixedUpdate runs the mode switch and calls
 * MoveTowardsTarget, which then calls RotateTowardsTarget. In Pursue mode it now and then sends
 * its position and target name to the peer through GameKitBinding.sendData, naming SyncTheEnemy as
 * the receiving method. Damage applied here is sent on under the name takeRemoteDamage, along with
 * the roll that picks the pickup, so both sides can drop the same item.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class EnemyControllerMP : MonoBehaviour {
	public GameObject MeshObject;
	public AnimationClip[] IdleAnimations;
	public AnimationClip WalkAnimation;
	public AnimationClip AttackAnimation;
	public float onGroundSpeed;
	public float AttackRange;
	public Transform HitPointText;
	public Transform TextHelper;
	
	public string EnemyName;
	
	
	public string EnemyLevel;
	/// <summary>
	/// Minimum seconds between attack animations; nextFire holds the earliest Time.time for the
	/// next one and starts at 0, so the first attack in range plays at once.
	/// </summary>
	public float fireRate = 0.6f;
	private float nextFire;
	public int damageAmount = 10;
	public float TotalHitPoints = 120.0f;
	[HideInInspector]
	public float HitPoints;

	
	public Transform Explosion;
	public Transform[] PickUp;
	public Renderer RendererObj;
	
	private float animTimer;
	
	private float animIntervalRate;
	
	private AnimationClip currentAnim;
	
	private bool onGround = true;
	
	private Transform Target;
	
	/// <summary>
	/// UnityScript Array of player Transforms, filled in Start and also used to hand out XP on
	/// death.
	/// </summary>
	private Array TargetList;
	
	private float TargetDistance;
	
	public enum EnemyMode
{
	Attack,
	Hit,
	Dead,
	Pursue,
}

	public EnemyMode Mode = EnemyMode.Pursue;
	
	private CharacterController controller;
	
	public virtual void Start () {
		TargetList = new Array();
		TargetList.Push(GameObject.Find("Player").transform);
		TargetList.Push(GameObject.Find("Player2").transform);
		// A large starting value, so the first player checked always becomes the target.
		TargetDistance = 9999999.0f;
		foreach (Transform player  in TargetList){
			if(Vector3.Distance(player.position, transform.position) < TargetDistance){
				Target = player;
				TargetDistance = Vector3.Distance(player.position, transform.position);
			}
		}
		controller = (CharacterController) GetComponent(typeof(CharacterController));
		HitPoints = TotalHitPoints;
	}
	
	public virtual void FixedUpdate () {
		switch(Mode){
		case EnemyMode.Attack:
			MoveTowardsTarget();
			break;
		case EnemyMode.Pursue:
			// Random.Range with ints excludes its maximum, so this hits 0 on about one fixed step
			// in 250.
			if(UnityEngine.Random.Range(0, 250) == 0){
				
				string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}|{1}|{2}|", transform.position.x, transform.position.y, transform.position.z);
				foreach (Transform player  in TargetList){
					// TargetDistance was set to the current target's distance by the last
					// MoveTowardsTarget call, so the target only switches to a player who is
					// strictly closer.
					if(Vector3.Distance(player.position, transform.position) < TargetDistance){
						Target = player;
						TargetDistance = Vector3.Distance(player.position, transform.position);
					}
				}
				// The names Player and Player2 are swapped before sending, and SyncTheEnemy looks
				// the received name up with GameObject.Find.
				if(Target.gameObject.name == "Player")
					message = message + "Player2";
				else if(Target.gameObject.name == "Player2")
					message = message + "Player";
				else
					message = message + Target.gameObject.name;
				GameKitBinding.sendData(gameObject.name, "SyncTheEnemy", message, false);
			}
			MoveTowardsTarget();
			break;
		case EnemyMode.Hit:
			MoveTowardsTarget();
			break;
		case EnemyMode.Dead:
		
			break;
		}
	}
	
	public virtual  void SyncTheEnemy ( string parameters  ){
		// Expects "x|y|z|name" as built in FixedUpdate, which splits into exactly four tokens.
		string [] tokens = parameters.Split( '|' );
		if( tokens.Length != 4 )
			Debug.Log("ERROR> EnemyControllerMP.SyncTheEnemy did not recieve valid data" );
		else {
			
			float x, y, z;
			// The invariant culture matches the sender's formatting, so "1.5" parses the same on
			// every locale, and NaN or infinity is rejected before it can reach the transform.
			if( !float.TryParse( tokens[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x ) || !float.TryParse( tokens[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y ) || !float.TryParse( tokens[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out z ) || !IsFinite( x ) || !IsFinite( y ) || !IsFinite( z ) ){
				Debug.Log("ERROR> EnemyControllerMP.SyncTheEnemy did not recieve valid data" );
				return;
			}
			Vector3 pos = new Vector3();
			pos.x = x;
			pos.y = y;
			pos.z = z;
			// The enemy only snaps when the two sides disagree by more than 8 units; for example,
			// local (0,0,0) and remote (5,0,6) are about 7.81 apart, so the position is left
			// unchanged.
			if(Vector3.Distance(pos, transform.position) > 8.0f)
				transform.position = pos;
			
			GameObject targetObject = GameObject.Find(tokens[3]);
			if(targetObject == null){
				Debug.Log("ERROR> EnemyControllerMP.SyncTheEnemy did not recieve valid data" );
				return;
			}
			Target = targetObject.transform;
			TargetDistance = Vector3.Distance(Target.position, transform.position);
		}	
	}		
	
	private static bool IsFinite ( float value ){
		return !float.IsNaN( value ) && !float.IsInfinity( value );
	}
	
	
	public virtual void LateUpdate () {
		Vector3 forward = Vector3.Normalize(transform.TransformDirection(Vector3.forward));
		Vector3 right = Vector3.Normalize(transform.TransformDirection(Vector3.right));
	}
	
	public virtual  void MoveTowardsTarget (){
		// With no target (its player gone) the enemy only idles.
		if(Target != null)
			TargetDistance = Vector3.Distance(transform.position, Target.position);
		// SimpleMove takes a speed in units per second and applies gravity itself. Movement is
		// along the current facing, which RotateTowardsTarget at the end of this method then turns
		// toward the target.
		if(Target != null && TargetDistance > AttackRange){
			Vector3 forward = transform.TransformDirection(Vector3.forward);
			controller.SimpleMove(forward * onGroundSpeed);
			
			
			
			MeshObject.animation.CrossFade(WalkAnimation.name, 0.2f);
		}
		else if(Target != null){
			// With fireRate 0.6, an attack at Time.time 10.0 sets nextFire to 10.6, so another
			// attack in range before then plays nothing new.
			if(Time.time > nextFire){
				nextFire = Time.time + fireRate;
				MeshObject.animation.CrossFade(AttackAnimation.name, 0.2f);
			}
		}
		else{
			MeshObject.animation.CrossFade(IdleAnimations[0].name, 0.7f);
		}
		// Queues idle to follow once the other clips finish, so a walk or attack falls back to
		// idle.
		MeshObject.animation.CrossFadeQueued(IdleAnimations[0].name, 0.2f, QueueMode.CompleteOthers);
		if(Target != null)
			RotateTowardsTarget();
	}
	public virtual  void RotateTowardsTarget (){
	
			// After LookAt, the x and z quaternion components are zeroed, leaving only the turn
			// about the vertical axis, so the enemy stays upright when the target is higher or
			// lower.
			transform.LookAt( Target.position );
			Quaternion rotation = transform.localRotation;
			rotation.x  = 0;
			transform.localRotation = rotation;
			rotation = transform.localRotation;
			rotation.z  = 0;
			transform.localRotation = rotation;
	}
	
	public virtual  void DealDamage (){
		// Integer division and an exclusive maximum: with damageAmount 10 this is Range(5, 15),
		// giving 5 to 14.
		int damageDone = UnityEngine.Random.Range(damageAmount/2, damageAmount + damageAmount/2);
		Target.SendMessage("TakeDamage", damageDone); 	
		// PetTarget.TargetObject is only read here as a condition; when it is null and the local
		// Player was hit, this enemy is handed to the Adventure object.
		if(Target.name =="Player" && PetTarget.TargetObject == null)
			GameObject.Find("Adventure").SendMessage("AssignNewTarget", this.gameObject);
	}
	   
	public virtual   void takeRemoteDamage( string parameters  ){
		Debug.Log( name + "has taking remote damage!" );

		string [] tokens = parameters.Split( '|' );
		float damage;
		int randomChance;
		if(HitPoints <= 0)
			Debug.Log("WARNING>> "+ name + "has already been killed" );
			
		else if( tokens.Length != 2 )
			Debug.Log("ERROR>> EnemyController.takeRemoteDamage: Did not receieve enough params" );
		else {
			// tokens[1] is the roll made by the sender's TakeDamage, so the pickup choice below
			// matches the side that dealt the damage.
			if( !float.TryParse( tokens[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out damage ) || !IsFinite( damage ) || !int.TryParse( tokens[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out randomChance ) ){
				Debug.Log("ERROR>> EnemyController.takeRemoteDamage: Did not receive valid params" );
				return;
			}
			
			HitPoints -= damage;
			
			Transform hitPointTextClone = Instantiate (HitPointText, TextHelper.position, Quaternion.identity) as Transform;
			hitPointTextClone.SendMessage("SetTextAmount", string.Empty + (-damage));
			BroadcastMessage("FlashObjectMaterial");
			Debug.Log(name + "Flashing");
			
			if(HitPoints <= 0){	
				Debug.Log(name + "is dying");
				Instantiate (Explosion, transform.position, Quaternion.identity);
				
				int pickupIndex = 0;
				// With rolls of 0 to 99, 0 to 50 gives index 0, 51 to 90 gives 1, and 91 to 99
				// gives 2; for example, 73 selects PickUp[1]. PickUp therefore needs at least
				// three entries.
				if(randomChance > 50 && randomChance <= 90)
					pickupIndex = 1;
				if(randomChance > 90)
					pickupIndex = 2;
				Transform PickUpClone = Instantiate (PickUp[pickupIndex], transform.position, Quaternion.identity) as Transform;
				Transform indicator = transform.Find("TargetIndicator(Clone)");
				if(indicator != null){
					Debug.Log(name + "Point G" );
					// Unparented before Destroy so the indicator is not destroyed with the enemy, and reset as
					// on a local kill.
					indicator.transform.parent = null;
					indicator.SendMessage("Reset");
					Debug.Log(name + "Point H" );
				}
				// Every player in TargetList gains 25 XP, not only the one who landed the hit.
				foreach (Transform player  in TargetList){
					player.SendMessage("GainXP", 25.0f);
				}	
				Debug.Log(name + "Point J" );
				
				Destroy(gameObject);
				Debug.Log(name + "Point K" );
				
							
			}
			Debug.Log(name + "has completed remote damage!" );
		}
	}
	
	public virtual  void TakeDamage ( float damage  ){
		// As in takeRemoteDamage, a hit on an enemy already killed this frame is ignored.
		if(HitPoints <= 0)
			return;
		HitPoints -= damage;
		// The roll is made once and used both for the local pickup choice and in the message, so
		// both sides choose the same drop.
		int randomChance= UnityEngine.Random.Range(0,100);
		Transform hitPointTextClone = Instantiate (HitPointText, TextHelper.position, Quaternion.identity) as Transform;
		hitPointTextClone.SendMessage("SetTextAmount", string.Empty + (-damage));
		// Sends "damage|roll", the two tokens takeRemoteDamage expects, with the damage written in
		// the invariant culture.
		GameKitBinding.sendData(gameObject.name, "takeRemoteDamage", damage.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|" + randomChance, true);

		BroadcastMessage("FlashObjectMaterial");
		if(HitPoints <= 0){
		
			
			Instantiate (Explosion, transform.position, Quaternion.identity);
			int pickupIndex = 0;
			if(randomChance > 50 && randomChance <= 90)
				pickupIndex = 1;
			if(randomChance > 90)
				pickupIndex = 2;
			Transform PickUpClone = Instantiate (PickUp[pickupIndex], transform.position, Quaternion.identity) as Transform;
			Transform indicator = transform.Find("TargetIndicator(Clone)");
			if(indicator != null){
				indicator.transform.parent = null;
				indicator.SendMessage("Reset");
			}
	
			foreach (Transform player  in TargetList){
				player.SendMessage("GainXP", 25.0f);
			}
			
			Destroy(gameObject);
			
			
		}
	}
}
