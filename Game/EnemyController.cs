/*
 * Drives one enemy through the states in Mode. Start picks a target (the nearer of Player and
 * Player2 in multiplayer), loads the stats for EnemyLevel from PlayerPrefsX arrays, skins the mesh
 * and subscribes to the "gameplay" Messenger channel; the _-prefixed methods reset Target and
 * Mode. FixedUpdate walks toward the target until inside AttackRange, then plays attacks on a
 * randomized timer. TryAttack rolls hit or miss against the target's PetController dodge;
 * TakeDamage, _AreaEffect and takeRemoteDamage lower HitPoints and drop loot and XP on death. In
 * multiplayer, damage, loot roll, position and target reach the peer as pipe-separated strings.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyController : MonoBehaviour
{
	public string EnemyType = "";
	public string EnemyName = "";
	public int EnemyLevel = 0;
	/// <summary>
	/// The inspector values from here through PointAmount are overwritten in Start with the entry
	/// for EnemyLevel.
	/// </summary>
	public float TotalHitPoints = 120f;
	public float HitPoints = 35f;
	public float DodgePercentage = 20;
	public float AttackPercentage = 60;
	/// <summary>
	/// Seconds between attack animations; the wait is fireRate plus a uniform offset within
	/// ±fireRateRange/2, so 0.6 and 0.6 give 0.3 to 0.9 s.
	/// </summary>
	public float fireRate = 0.6f;
	public float fireRateRange = 0.6f;
	public int damageAmount = 10;
	public float damageAmountVar = 1f;
	/// <summary>
	/// Thresholds on a 0–99 loot roll: above Loot3 picks PickUp[2], above Loot2 up to Loot3 picks
	/// PickUp[1], anything else PickUp[0].
	/// </summary>
	public int Loot1 = 50;
	public int Loot2 = 70;
	public int Loot3 = 90;
	public int XPAmount = 100;
	public int PointAmount = 200;
	public float onGroundSpeed = 0f;
	public float AttackRange = 0f;
	public GameObject MeshObject;
	public AnimationClip[] IdleAnimations;
	public AnimationClip WalkAnimation;
	public AnimationClip AttackAnimation;
	public AnimationClip HitAnimation;
	public Transform HitPointText;
	public Transform TextHelper;
	public Transform Projectile;
	public Transform ProjectileEmit;
	public Transform Explosion;
	public Transform SpawnParticle;
	/// <summary>
	/// Loot prefabs by index; index 3 is the key drop used when HasKey is set.
	/// </summary>
	public Transform[] PickUp;
	public Renderer RendererObj;
	public Texture2D[] SkinTexture;
	private GameObject GameGUI;
	private GameObject GameDirector;
	private float animTimer = 0f;
	private float animIntervalRate = 0f;
	private AnimationClip currentAnim;
	[HideInInspector]
	public bool HasKey = false;
	/// <summary>
	/// Time.time before which AttackTarget won't start another attack animation; TakeDamage also
	/// moves it.
	/// </summary>
	private float nextFire = 0f;
	private bool onGround = true;
	private Transform Target;
	private float TargetDistance = 0f;
	private CharacterController controller;
	public EnemyMode Mode = EnemyMode.Pursue;
	/// <summary>
	/// Built only in multiplayer; SyncEnemyPosition and takeRemoteDamage iterate it.
	/// </summary>
	private UnityScript.Lang.Array TargetList;
	private bool multiplayer;

	public virtual void Start()
	{
		// Scene objects are found by name, so GUI, GameDirector and Player must exist when the
		// enemy starts.
		this.GameGUI = GameObject.Find("GUI");
		GameDirector = GameObject.Find("GameDirector");
		controller = ((CharacterController)(GetComponent(typeof(CharacterController))));
		if (multiplayer)
		{
			TargetList = new UnityScript.Lang.Array();
			TargetList.Push(GameObject.Find("Player").transform);
			TargetList.Push(GameObject.Find("Player2").transform);
			// A huge starting distance lets the first player win the first comparison; the loop
			// then keeps whichever of the two is nearer.
			TargetDistance = 9999999f;
			foreach (Transform player in TargetList)
			{
				if (Vector3.Distance(player.position, transform.position) < TargetDistance)
				{
					Target = player;
					TargetDistance = Vector3.Distance(player.position, transform.position);
				}
			}
		}
		else
		{
			Target = GameObject.Find("Player").transform;
		}
		// EnemyLevel is 1-based, so level 1 reads index 0. SpawnPoint sets it right after
		// Instantiate, which is before Start runs.
		TotalHitPoints = PlayerPrefsX.GetIntArray(EnemyType + "HealthX")[EnemyLevel - 1];
		HitPoints = PlayerPrefsX.GetIntArray(EnemyType + "HealthX")[EnemyLevel - 1];
		DodgePercentage = PlayerPrefsX.GetIntArray(EnemyType + "DodgeX")[EnemyLevel - 1];
		AttackPercentage = PlayerPrefsX.GetIntArray(EnemyType + "AttackX")[EnemyLevel - 1];
		fireRate = PlayerPrefsX.GetFloatArray(EnemyType + "AttackRateX")[EnemyLevel - 1];
		fireRateRange = PlayerPrefsX.GetFloatArray(EnemyType + "AttackRateRangeX")[EnemyLevel - 1];
		damageAmount = PlayerPrefsX.GetIntArray(EnemyType + "DamageX")[EnemyLevel - 1];
		damageAmountVar = PlayerPrefsX.GetIntArray(EnemyType + "VarDamageX")[EnemyLevel - 1];
		Loot1 = PlayerPrefsX.GetIntArray(EnemyType + "Loot1X")[EnemyLevel - 1];
		Loot2 = PlayerPrefsX.GetIntArray(EnemyType + "Loot2X")[EnemyLevel - 1];
		Loot3 = PlayerPrefsX.GetIntArray(EnemyType + "Loot3X")[EnemyLevel - 1];
		XPAmount = PlayerPrefsX.GetIntArray(EnemyType + "XPAmountX")[EnemyLevel - 1];
		PointAmount = PlayerPrefsX.GetIntArray(EnemyType + "PointAmountX")[EnemyLevel - 1];
		print(EnemyType);
		print("Enemy TotalHit Points: " + TotalHitPoints);
		print("Enemy Hit Points: " + HitPoints);
		RendererObj.renderer.material.SetTexture("_MainTex", SkinTexture[EnemyLevel - 1]);
		this.BroadcastMessage("SetEnemyTexture", SkinTexture[EnemyLevel - 1]);
		Instantiate(SpawnParticle, transform.position, Quaternion.identity);
		Messenger.use.Listen("gameplay", this);
	}

	public virtual void _Teleport(MessageTeleport msg)
	{
		print("---Enemy Teleport---");
		gameObject.SetActiveRecursively(false);
	}

	public virtual void _LevelFinish(MessageLevelFinish msg)
	{
		// With Target null and Mode Pursue, FixedUpdate keeps calling MoveTowardsTarget, which
		// only queues the idle animation.
		Target = null;
		Mode = EnemyMode.Pursue;
	}

	public virtual void _PlayerDeath(MessagePlayerDeath msg)
	{
		Target = null;
		Mode = EnemyMode.Pursue;
	}

	public virtual void _LoadOutIn(MessageLoadOutIn msg)
	{
		Target = null;
		Mode = EnemyMode.Pursue;
	}

	public virtual void _LoadOutOut(MessageLoadOutOut msg)
	{
		// Only Player is restored as target, even when TargetList holds two players.
		Target = GameObject.Find("Player").transform;
		Mode = EnemyMode.Pursue;
	}

	public virtual void _GateIn(MessageGateIn msg)
	{
		// Dead makes FixedUpdate do nothing, so the enemy stands still until _GateOut sets Pursue
		// again.
		Mode = EnemyMode.Dead;
	}

	public virtual void _GateOut(MessageGateOut msg)
	{
		Mode = EnemyMode.Pursue;
	}

	public virtual void FixedUpdate()
	{
		switch (Mode)
		{
		case EnemyMode.Attack:
			AttackTarget();
			break;
		case EnemyMode.Pursue:
			MoveTowardsTarget();
			break;
		case EnemyMode.Hit:
			MoveTowardsTarget();
			break;
		case EnemyMode.Dead:
			break;
		}
	}

	public virtual void SyncTheEnemy(string parameters)
	{
		// Expects "x|y|z|targetName" as built by SyncEnemyPosition; numbers use the invariant
		// culture on both ends so the decimal separator matches.
		string[] parts = parameters.Split("|"[0]);
		if (parts.Length != 4)
		{
			Debug.Log("ERROR> EnemyControllerMP.SyncTheEnemy did not recieve valid data");
		}
		else
		{
			Vector3 position = new Vector3();
			position.x = float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture);
			position.y = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
			position.z = float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
			// The enemy snaps to the sent position only when it has drifted more than 8 units;
			// smaller gaps are left to local movement.
			if (!(Vector3.Distance(position, transform.position) <= 8f))
			{
				transform.position = position;
			}
			// The name arrives already swapped by the sender, Player and Player2 exchanged.
			Target = GameObject.Find(parts[3]).transform;
			TargetDistance = Vector3.Distance(Target.position, transform.position);
		}
	}

	public virtual void LateUpdate()
	{
		Vector3 fwd = Vector3.Normalize(transform.TransformDirection(Vector3.forward));
		Vector3 right = Vector3.Normalize(transform.TransformDirection(Vector3.right));
	}

	public virtual void MoveTowardsTarget()
	{
		// Without a target the idle clip is queued each physics step and nothing moves.
		if (Target == null)
		{
			MeshObject.animation.CrossFadeQueued(IdleAnimations[0].name, 0.2f);
		}
		else
		{
			TargetDistance = Vector3.Distance(transform.position, Target.position);
			if (TargetDistance < AttackRange)
			{
				if (Target != null)
				{
					MeshObject.animation.CrossFadeQueued(IdleAnimations[0].name, 0.2f);
					Mode = EnemyMode.Attack;
				}
			}
			else
			{
				Vector3 fwd = transform.TransformDirection(Vector3.forward);
				// The enemy moves along its current facing and turns afterwards, so each step uses
				// the previous heading; SimpleMove takes units per second and applies gravity.
				controller.SimpleMove(fwd * onGroundSpeed);
				MeshObject.animation.CrossFade(WalkAnimation.name, 0.2f);
				RotateTowardsTarget();
			}
		}
	}

	public virtual void AttackTarget()
	{
		// Target is not null-checked here: the handlers that clear it also set Mode to Pursue.
		TargetDistance = Vector3.Distance(transform.position, Target.position);
		// Uses <= where MoveTowardsTarget uses <, so at exactly AttackRange the enemy stays
		// attacking rather than flipping between modes.
		if (!(TargetDistance <= AttackRange))
		{
			Mode = EnemyMode.Pursue;
			return;
		}
		if (!(Time.time <= nextFire))
		{
			nextFire = Time.time + (fireRate + UnityEngine.Random.Range(-fireRateRange / 2, fireRateRange / 2));
			// Only the animation starts here; hits are resolved by TryAttack, TryAttackProjectile
			// or RangedAttack, none of which this class calls itself.
			MeshObject.animation.CrossFade(AttackAnimation.name, 0.2f);
		}
		MeshObject.animation.CrossFadeQueued(IdleAnimations[0].name, 0.2f, QueueMode.CompleteOthers);
	}

	public virtual void RotateTowardsTarget()
	{
		transform.LookAt(Target.position);
		Quaternion tempRot = transform.localRotation;
		// Zeroing the quaternion's x and z parts strips the pitch and roll from LookAt, leaving
		// the turn about the vertical axis.
		tempRot.x = 0;
		transform.localRotation = tempRot;
		Quaternion tempRot2 = transform.localRotation;
		tempRot2.z = 0;
		transform.localRotation = tempRot2;
	}

	public virtual void TryAttack()
	{
		if (Target == null)
		{
			return;
		}
		// The target must carry a PetController; its dodge plus the static PetController.DodgeMod
		// is subtracted from AttackPercentage.
		float targetDodge = ((PetController)Target.gameObject.GetComponent(typeof(PetController))).DodgePercentage + PetController.DodgeMod;
		float chanceToHit = AttackPercentage;
		chanceToHit -= targetDodge;
		chanceToHit = Mathf.Min(chanceToHit, 100);
		print(chanceToHit);
		// The roll is 0–99: with AttackPercentage 60, dodge 20 and DodgeMod 5, chanceToHit is 35,
		// so rolls 0–34 hit; a chance of 0 or less always misses.
		int chanceResults = UnityEngine.Random.Range(0, 100);
		if (chanceResults < chanceToHit)
		{
			print("HIT");
			DealDamage();
		}
		else
		{
			print("MISS");
			DealMiss();
		}
		// When the player itself is attacked and PetTarget.TargetObject is empty, GameDirector
		// receives AssignNewTarget with this enemy.
		if (Target.name == "Player" && PetTarget.TargetObject == null)
		{
			GameDirector.SendMessage("AssignNewTarget", this.gameObject);
		}
	}

	public virtual void TryAttackProjectile()
	{
		if (Target == null)
		{
			return;
		}
		float targetDodge = ((PetController)Target.gameObject.GetComponent(typeof(PetController))).DodgePercentage + PetController.DodgeMod;
		float chanceToHit = AttackPercentage;
		chanceToHit -= targetDodge;
		chanceToHit = Mathf.Min(chanceToHit, 100);
		print(chanceToHit);
		int chanceResults = UnityEngine.Random.Range(0, 100);
		if (chanceResults < chanceToHit)
		{
			print("HIT");
			DealDamage();
		}
		else
		{
			print("MISS");
			DealMiss();
		}
		if (Target.name == "Player" && PetTarget.TargetObject == null)
		{
			GameDirector.SendMessage("AssignNewTarget", this.gameObject);
		}
	}

	public virtual void DealDamage()
	{
		// Float Range includes both ends: damageAmount 10 and damageAmountVar 1 give 9.5–10.5,
		// floored to 9 or 10.
		float tempDam = damageAmount + UnityEngine.Random.Range(-damageAmountVar / 2, damageAmountVar / 2);
		tempDam = Mathf.Floor(tempDam);
		Target.SendMessage("TakeDamage", tempDam);
		gameObject.BroadcastMessage("HitSound");
	}

	public virtual void DealMiss()
	{
		Target.gameObject.SendMessage("TakeMiss", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("MissSound");
	}

	public virtual void TakeMiss()
	{
		// Shows a MISS popup at TextHelper when an attack on this enemy misses.
		Transform tempUI = (Transform)Instantiate(HitPointText, TextHelper.position, Quaternion.identity);
		tempUI.SendMessage("SetTextAmount", "MISS");
	}

	public virtual void _AreaEffect(MessageAreaEffect msg)
	{
		print(msg.origin);
		print(msg.range);
		print(msg.damage);
		print(msg.knockback);
		float distance = Vector3.Distance(transform.position, msg.origin.transform.position);
		// The range test is inclusive; damage varies by ±35% and is rounded up, so damage 10 gives
		// 6.5–13.5, then 7–14.
		if (!(distance > msg.range))
		{
			float tempDam = msg.damage + UnityEngine.Random.Range(-(msg.damage * 0.35f), msg.damage * 0.35f);
			tempDam = Mathf.Ceil(tempDam);
			TakeDamage(tempDam);
		}
	}

	public virtual void RangedAttack()
	{
		if (Target == null)
		{
			return;
		}
		print("FIRE PROJECTILE");
		Transform projInst = (Transform)Instantiate(Projectile, ProjectileEmit.position, Quaternion.identity);
		projInst.transform.LookAt(Target.position);
		projInst.gameObject.name = "Projectile" + UnityEngine.Random.Range(0, 32768);
		projInst.BroadcastMessage("setOwner", transform.gameObject, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void SyncEnemyPosition()
	{
		if (UnityEngine.Random.Range(0, 250) == 0)
		{
			string tempStr = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}|{1}|{2}|", transform.position.x, transform.position.y, transform.position.z);
			// A player replaces the target only if nearer than TargetDistance, the distance last
			// stored.
			foreach (Transform player in TargetList)
			{
				if (Vector3.Distance(player.position, transform.position) < TargetDistance)
				{
					Target = player;
					TargetDistance = Vector3.Distance(player.position, transform.position);
				}
			}
			if (Target.gameObject.name == "Player")
			{
				tempStr += "Player2";
			}
			else if (Target.gameObject.name == "Player2")
			{
				tempStr += "Player";
			}
			else
			{
				tempStr += Target.gameObject.name;
			}
			GameKitBinding.sendData(this.name, "SyncTheEnemy", tempStr, false);
		}
	}

	public virtual void takeRemoteDamage(string parameters)
	{
		Debug.Log(this.name + "has taking remote damage!");
		string[] tempChunk = parameters.Split("|"[0]);
		if (!(HitPoints > 0))
		{
			Debug.Log("WARNING>> " + this.name + "has already been killed");
		}
		else if (tempChunk.Length != 2)
		{
			Debug.Log("ERROR>> EnemyController.takeRemoteDamage: Did not receieve enough params");
		}
		else
		{
			float tempDam = float.Parse(tempChunk[0], System.Globalization.CultureInfo.InvariantCulture);
			int tempChance = int.Parse(tempChunk[1], System.Globalization.CultureInfo.InvariantCulture);
			HitPoints -= tempDam;
			Transform tempUI = (Transform)Instantiate(HitPointText, TextHelper.position, Quaternion.identity);
			tempUI.SendMessage("SetTextAmount", string.Empty + (-tempDam));
			this.BroadcastMessage("FlashObjectMaterial");
			Debug.Log(this.name + "Flashing");
			if (!(HitPoints > 0))
			{
				Debug.Log(this.name + "is dying");
				Instantiate(Explosion, transform.position, Quaternion.identity);
				int tempDrop = 0;
				// The loot roll comes from the sender, so both peers drop the same item; a key carrier
				// drops the key on both. A roll at or below Loot1 leaves tempDrop at 0, the same item
				// as the Loot1–Loot2 band.
				if (tempChance > Loot1 && tempChance <= Loot2)
				{
					tempDrop = 0;
				}
				if (tempChance > Loot2 && tempChance <= Loot3)
				{
					tempDrop = 1;
				}
				if (tempChance > Loot3)
				{
					tempDrop = 2;
				}
				if (HasKey)
				{
					tempDrop = 3;
				}
				Instantiate(PickUp[tempDrop], transform.position, Quaternion.identity);
				// The target indicator is unparented before Destroy so it is not destroyed along
				// with the enemy, and reset as on a local kill.
				Transform targetIndicator = transform.Find("TargetIndicator(Clone)");
				if (targetIndicator != null)
				{
					targetIndicator.transform.parent = null;
					targetIndicator.SendMessage("Reset");
				}
				// On a remote kill every player in TargetList gets a flat 25 XP, where a local
				// kill gives XPAmount to Target only.
				foreach (Transform player in TargetList)
				{
					player.SendMessage("GainXP", 25f);
				}
				Destroy(gameObject);
			}
			Debug.Log(this.name + "has completed remote damage!");
		}
	}

	public virtual void TakeDamage(float damage)
	{
		// As in takeRemoteDamage, a hit on an enemy already killed this frame (Destroy waits for
		// the frame's end) is ignored, so loot and XP are not granted twice.
		if (!(HitPoints > 0))
		{
			return;
		}
		HitPoints -= damage;
		// A 20% chance (roll 0–19) lets the enemy attack again at once; otherwise the attack timer
		// restarts as in AttackTarget.
		int tempDecChance = UnityEngine.Random.Range(0, 100);
		if (tempDecChance < 20)
		{
			nextFire = Time.time;
		}
		else
		{
			nextFire = Time.time + (fireRate + UnityEngine.Random.Range(-fireRateRange / 2, fireRateRange / 2));
		}
		// The GUI receives remaining health as a fraction: 30 of 120 sends 0.25.
		GameGUI.SendMessage("UpdateEnemyHealth", HitPoints / TotalHitPoints);
		// The loot roll is drawn on every hit, before the death test, so the same value goes to
		// the peer with the damage.
		int tempChance = UnityEngine.Random.Range(0, 100);
		Transform tempUI = (Transform)Instantiate(HitPointText, TextHelper.position, Quaternion.identity);
		tempUI.SendMessage("SetTextAmount", string.Empty + (-damage));
		MeshObject.animation.CrossFade(HitAnimation.name, 0);
		if (multiplayer)
		{
			GameKitBinding.sendData(this.name, "takeRemoteDamage", damage.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|" + tempChance, true);
		}
		this.BroadcastMessage("FlashDamageMaterial");
		if (!(HitPoints > 0))
		{
			Instantiate(Explosion, transform.position, Quaternion.identity);
			int tempDrop = 0;
			// Key carriers drop PickUp[3] regardless of the roll; a roll at or below Loot2 leaves
			// index 0.
			if (HasKey)
			{
				tempDrop = 3;
			}
			else
			{
				if (tempChance > Loot1 && tempChance <= Loot2)
				{
					tempDrop = 0;
				}
				if (tempChance > Loot2 && tempChance <= Loot3)
				{
					tempDrop = 1;
				}
				if (tempChance > Loot3)
				{
					tempDrop = 2;
				}
			}
			Transform newPU = (Transform)Instantiate(PickUp[tempDrop], transform.position, Quaternion.identity);
			// The local drop is lifted 2 units and turned −90° about x; the drop in
			// takeRemoteDamage is not.
			float newY = newPU.position.y + 2;
			Vector3 newPos = newPU.position;
			newPos.y = newY;
			newPU.position = newPos;
			newPU.eulerAngles = new Vector3(-90, 0, 0);
			Transform targetIndicator = transform.Find("TargetIndicator(Clone)");
			if (targetIndicator != null)
			{
				targetIndicator.transform.parent = null;
				targetIndicator.SendMessage("Reset");
			}
			MessageAward tempMessage = new MessageAward(PointAmount, 1, string.Empty, string.Empty);
			if (Target != null)
			{
				Target.SendMessage("GainXP", XPAmount);
			}
			GameController.EnemyOn = false;
			new MessageEnemyOff();
			Destroy(gameObject);
		}
	}
}
