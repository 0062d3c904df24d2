/*
 * Keeps the pet posed for cleaning. Start hides the elder model, resets the shared Elder index to
 * 0 and loads saved cleanliness into the dirt material's _CleanAmount. Each physics step
 * cross-fades to the idle clip chosen by Elder and clears the X and Z rotation so the pet stays
 * upright. UpdateCleanlinessLevel only stores the new value and logs whenever it is 1 or more.
 */
using UnityEngine;
using System;

[Serializable]
public class PetControllerCleaning : MonoBehaviour
{
	public GameObject Pet;
	public Material DirtyMaterial;
	public float Cleanliness;
	public GameObject NormalMode;
	public GameObject ElderMode;
	public Material EyeMaterial;
	public AnimationClip[] IdleAnimations;
	public AnimationClip[] WalkAnimation;
	public AnimationClip[] HealAnimation;
	public AnimationClip[] SpecialAttackAnimation;
	public AnimationClip[] MeleeAnimation;
	public Transform HeadBone;
	public Transform TransformEffect;
	public Transform ShadowObject;
	private float animTimer;
	private float animIntervalRate;
	private int randomAnim;
	private int randomAnimOld;
	private AnimationClip currentAnim;
	private float blinkTimer;
	private float blinkIntervalRate;
	[NonSerialized]
	public static int Elder;
	private CharacterController controller;
	
	public virtual void  Start()
	{
		ElderMode.SetActiveRecursively(false);
		Elder = 0;
		animIntervalRate = 2;
		animTimer = Time.time + animIntervalRate;
		randomAnimOld = 0;
		blinkIntervalRate = 0.5f;
		blinkTimer = Time.time + blinkIntervalRate;
		// Defaults to 0 when no cleanliness has been saved, and the shader gets the same value.
		Cleanliness = PlayerPrefs.GetFloat("Cleanliness",0);
		DirtyMaterial.SetFloat("_CleanAmount",Cleanliness);
		controller = (CharacterController)GetComponent(typeof(CharacterController));
	}
	
	public virtual void  UpdateCleanlinessLevel( float clean  )
	{
		Cleanliness = clean;
		// The negated comparison is also true for NaN, not only for values of 1 or more.
		if(!(Cleanliness < 1))
		{
			Debug.Log("Cleaning Complete!!!!");
		}
	}
	
	public virtual void  FixedUpdate()
	{
		Pet.animation.CrossFade(IdleAnimations[Elder].name,0.2f);
		// X and Z are cleared in turn, each reading the rotation back, so only yaw remains; euler
		// (10, 45, 5) ends as (0, 45, 0).
		Quaternion rotationX = transform.rotation;
		Vector3 anglesX = rotationX.eulerAngles;
		anglesX.x = 0;
		rotationX.eulerAngles = anglesX;
		transform.rotation = rotationX;
		Quaternion rotationZ = transform.rotation;
		Vector3 anglesZ = rotationZ.eulerAngles;
		anglesZ.z = 0;
		rotationZ.eulerAngles = anglesZ;
		transform.rotation = rotationZ;
	}
	
	public virtual void  Main()
	{
	}
}
