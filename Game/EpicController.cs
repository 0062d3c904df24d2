/*
 * Drives a physics-based pet toward a shared target point each physics step and chooses its
 * animations. The static Mode selects the movement style: Feed mode walks and then hops up to a
 * raised target, and every other mode walks, then smashes and destroys a target object on arrival
 * before heading to ReturnObject. Trigger hits are forwarded to activity objects that Start finds
 * by name, so Start must run before HitTrigger. The static PetTarget class holds the goal position
 * and object that the movement code reads and rewrites.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EpicController : MonoBehaviour
{
  	public GameObject Pet = null;
	
	public AnimationClip[] IdleAnimations = null;
	public AnimationClip WalkAnimation = null;
	public AnimationClip RevealAnimation = null;
	public AnimationClip SmashAnimation = null;
	
	public float inAirSpeed = 0;
	public float onGroundSpeed = 0;
	
	public int defaultJumpAmount = 0;
	public int jumpAmountVariation = 0;
	public float JumpDistance = 0;
	
	/// <summary>
	/// Time.time at which FixedUpdate next picks a random idle clip.
	/// </summary>
	private float animTimer = 0;
	private float animIntervalRate = 0;
	private int randomAnim = 0;
	private int randomAnimOld = 0;
	public Transform HeadBone = null;
	
	private AnimationClip currentAnim = null;
	private float blinkTimer = 0;
	private float blinkIntervalRate = 0;
	private bool onGround = true;
	private bool jumping = false;
	/// <summary>
	/// landingTime plus jumpInterval is the earliest time another jump may start after touching
	/// Ground.
	/// </summary>
	private float landingTime = 0;
	private float jumpInterval = 0;
	
	public Transform ReturnObject = null;
	
	public AudioSource crateSound = null;
	
	public Transform MagicEffect = null;
	
	/// <summary>
	/// These four are filled by Start and used by HitTrigger, which forwards to the one matching
	/// Mode.
	/// </summary>
	public static GameObject LaserActivity = null;
	public static GameObject BallActivity = null;
	public static GameObject FeedActivity = null;
	public static GameObject PettingActivity = null;
	public static GameplayMode Mode = GameplayMode.Normal;
	
	private float TargetDistance = 0;
	/// <summary>
	/// Static, so the sound and effect after a smash play once across every MoveTowardsTarget
	/// coroutine that reaches that point.
	/// </summary>
	public static bool HitObject = false;
	
	public virtual void  Start()
	{
		// Starting with the target at the pet's own position gives distance 0, under the 0.75 stop
		// radius, so the pet idles until something moves the target.
		PetTarget.MoveToTargetPosition = this.transform.position;
		animIntervalRate = 2.0f;
		animTimer = Time.time + animIntervalRate;
		randomAnimOld = 0;
		blinkIntervalRate = 0.5f;
		blinkTimer = Time.time + blinkIntervalRate;
		LaserActivity = GameObject.Find("Laser");
		BallActivity = GameObject.Find("Ball");
		FeedActivity = GameObject.Find("Feed");
		PettingActivity = GameObject.Find("Petting");
	}
	
	public virtual void  FixedUpdate()
	{
		switch (Mode)
		{
		case GameplayMode.Normal:
			// A new coroutine starts every physics step, and its code up to the first yield runs
			// at once, so walking force is applied within this step.
			StartCoroutine(MoveTowardsTarget());
			break;
		case GameplayMode.Laser:
			StartCoroutine(MoveTowardsTarget());
			break;
		case GameplayMode.Ball:
			StartCoroutine(MoveTowardsTarget());
			break;
		case GameplayMode.Feed:
			JumpTowardsTarget();
			break;
		case GameplayMode.Petting:
			StartCoroutine(MoveTowardsTarget());
			break;}
		
		if (Time.time > this.animTimer)
		{
			// The integer Range excludes its upper bound, so with 3 clips this picks index 0, 1 or
			// 2.
			this.randomAnim = UnityEngine.Random.Range(0, this.IdleAnimations.Length);
			
			this.currentAnim = this.IdleAnimations[this.randomAnim];
			this.Pet.animation.CrossFade(this.currentAnim.name, 0.2f);
			
			this.randomAnimOld = this.randomAnim;
			
			// Example: a 1.5 s clip chosen at time 10 sets the next pick for 11.3, so the 0.2 s
			// crossfade starts before the clip ends.
			this.animTimer = Time.time + this.currentAnim.length - 0.2f;
		}
	}
	
	public virtual void  LateUpdate()
	{
		Vector3 headForward = Vector3.Normalize(this.transform.TransformDirection(Vector3.forward));
		Vector3 headRight = Vector3.Normalize(this.transform.TransformDirection(Vector3.right));
	}
	
	public virtual void  HitTrigger()
	{
		switch (Mode)
		{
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
			break;}
	}
	
	public virtual IEnumerator  MoveTowardsTarget()
	{
		this.TargetDistance = Vector3.Distance(this.transform.position, PetTarget.MoveToTargetPosition);
		// Beyond 0.75 units the pet travels; within it, it smashes a target object or idles.
		if (this.TargetDistance > 0.75f)
		{
			if (this.onGround)
			{
				Quaternion lookAtRotation = Quaternion.LookRotation(PetTarget.MoveToTargetPosition - this.transform.position);
				// At a 0.02 s step this turns 20% of the remaining angle per step, easing into the
				// facing.
				Quaternion newRotation = Quaternion.Slerp(this.transform.rotation, lookAtRotation, Time.deltaTime * 10);
				this.transform.rotation = newRotation;
				this.transform.rigidbody.AddRelativeForce(Vector3.forward * this.onGroundSpeed);
				this.Pet.animation.CrossFade(this.WalkAnimation.name, 0.2f);
			}
			if (!this.onGround)
			{
				this.transform.rigidbody.AddRelativeForce(Vector3.forward * this.inAirSpeed);
			}
		}
		else
		{
			if (PetTarget.TargetObject != null)
			{
				this.Pet.animation.CrossFade(this.SmashAnimation.name, 0.2f);
				// Waits 0.7 s after the smash animation starts before the sound and effect.
				yield return new WaitForSeconds(0.7f);
				if (!HitObject)
				{
					this.crateSound.PlayOneShot(this.crateSound.clip);
					Instantiate(this.MagicEffect, PetTarget.TargetObject.transform.position, Quaternion.identity);
					HitObject = true;
				}
				// Redirects the pet to ReturnObject before destroying the object, so later steps
				// walk it back.
				PetTarget.MoveToTargetPosition = this.ReturnObject.position;
				Destroy(PetTarget.TargetObject);
			}
			else
			{
				this.Pet.animation.CrossFade(this.IdleAnimations[0].name, 0.7f);
			}
		}
	}
	
	public virtual void  JumpTowardsTarget()
	{
		// Flattening the target and the pet to y = 0 makes the approach a horizontal distance
		// check, while the real height gap is tested separately below.
		Vector3 target = new Vector3(PetTarget.MoveToTargetPosition.x, 0, PetTarget.MoveToTargetPosition.z);
		this.TargetDistance = Vector3.Distance(new Vector3(this.transform.position.x, 0, this.transform.position.z), target);
		// Walks until within 0.25 units horizontally; only then is height considered.
		if (this.TargetDistance >= 0.25f)
		{
			//rotate towards the target
			Quaternion lookAtRotation = Quaternion.LookRotation(target - this.transform.position);
			Quaternion newRotation = Quaternion.Slerp(this.transform.rotation, lookAtRotation, Time.deltaTime * 1);
			this.transform.rotation = newRotation;
			
			this.transform.rigidbody.AddRelativeForce(Vector3.forward * this.onGroundSpeed);
			
			this.Pet.animation.CrossFade(this.WalkAnimation.name, 0.2f);
		}
		else
		{
			float YPosDiff = PetTarget.MoveToTargetPosition.y - this.transform.position.y;
			// Hops only when the target is more than 0.3 units above the pet.
			if (YPosDiff > 0.3f)
			{
				if (this.onGround)
				{
					// Example: landing at 5.0 with a 0.2 interval allows the next jump after 5.2.
					if (Time.time > this.landingTime + this.jumpInterval)
					{
						Jump();
					}
				}
				this.Pet.animation.CrossFade(this.IdleAnimations[0].name, 0.2f);
			}
		}
	}
	
	public virtual void  RotateTowardsTarget()
	{
		// Clears the x and z quaternion components of the local rotation, then saves it, before
		// the jump.
		Quaternion rotationX = this.transform.localRotation;
		rotationX.x = 0;
		this.transform.localRotation = rotationX;


		Quaternion rotationZ = this.transform.localRotation;
		rotationZ.z = 0;
		this.transform.localRotation = rotationZ;
	}
	
	public virtual void  Jump()
	{
		RotateTowardsTarget();
		// The integer Range excludes its maximum, so a default of 300 with variation 50 gives 250
		// to 349.
		int AdjustUpForce = UnityEngine.Random.Range(this.defaultJumpAmount - this.jumpAmountVariation, this.defaultJumpAmount + this.jumpAmountVariation);
		this.rigidbody.AddForce(Vector3.up * AdjustUpForce);
		this.onGround = false;
	}
	
	public virtual void  OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.CompareTag("Ground"))
		{
			this.onGround = true;
			// Zeroing velocity on landing makes each walk or hop start from rest.
			this.transform.rigidbody.velocity = Vector3.zero;
			this.landingTime = Time.time;
			// The float Range gives a pause between 0.1 and 0.3 s before the next hop.
			this.jumpInterval = UnityEngine.Random.Range(0.1f, 0.3f);
		}
	}
	
	public virtual IEnumerator  PlayEffect(Vector3 hit)
	{
		// Spawns the effect, stops its root and direct-child emitters after 0.5 s, and destroys it
		// 2 s later.
		Transform EffectObj = (Transform)Instantiate(MagicEffect, hit, Quaternion.identity);
		yield return new WaitForSeconds(0.5f);
		EffectObj.gameObject.particleEmitter.emit = false;
		foreach (Transform child in EffectObj)
		{
			child.gameObject.particleEmitter.emit = false;
		}
		yield return new WaitForSeconds(2);
		Destroy(EffectObj.gameObject);
	}
}

public static class PetTarget
{
	/// <summary>
	/// Shared goal that the controller moves toward and rewrites after a smash.
	/// </summary>
	public static Vector3 MoveToTargetPosition;
	public static GameObject TargetObject = null;
	public static float TargetBounds = 0;
	/// <summary>
	/// Read from Camera.main when the class is first initialized, not updated afterwards.
	/// </summary>
	public static Vector3 LookAtTarget = Camera.main.transform.position;
}
