/*
 * Swaps this object's renderer material to show base, selection, damage and flash states, with
 * coroutines that restore a material after short waits. Enemy objects reapply their stored skin
 * texture after most swaps, because a newly assigned material does not carry it. The static
 * PetTarget.TargetObject and GameController.CharacterNumber decide which material a damage flash
 * returns to. The class also spawns and clears particle effects, destroys picked-up objects,
 * animates scale and sets the pet's move target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SelectionUtilities : MonoBehaviour
{
	public Color BaseColor = Color.white;
	public Color SelectionColor = Color.white;
	public Material BaseMaterial;
	public Material DamageMaterial;
	public Material FlashOutMaterial;
	public Material[] SelectionMaterial;
	public Transform SelectionEffect;
	public bool Enemy;
	public GameObject Parent;
	/// <summary>
	/// Set through SetEnemyTexture; used only when Enemy is true.
	/// </summary>
	private Texture2D EnemySkin;
	[HideInInspector]
	public Transform SelectionIndicator;

	public virtual void Start()
	{
		if (!Enemy)
		{
			// Non-enemies compare themselves with the pet target, while enemies keep the Parent
			// assigned in the inspector.
			Parent = gameObject;
		}
		Messenger.use.Listen("gameplay", this);
	}

	public virtual void SetEnemyTexture(Texture2D SkinTex)
	{
		EnemySkin = SkinTex;
	}
	public virtual void _NewTarget(MessageNewTarget msg)
	{
		if (renderer == null)
		{
			return;
		}
		renderer.material = BaseMaterial;
		if (Enemy)
		{
			renderer.material.SetTexture("_MainTex", EnemySkin);
		}
	}

	/// <summary>
	/// Four flash pulses with waits of 0.1s flash and 0.2s base, about 1.0s in total, ending on
	/// BaseMaterial without reapplying the enemy skin.
	/// </summary>
	public virtual IEnumerator FlashOut()
	{
		renderer.material = FlashOutMaterial;
		yield return new WaitForSeconds(0.1f);
		renderer.material = BaseMaterial;
		yield return new WaitForSeconds(0.2f);
		renderer.material = FlashOutMaterial;
		yield return new WaitForSeconds(0.1f);
		renderer.material = BaseMaterial;
		yield return new WaitForSeconds(0.2f);
		renderer.material = FlashOutMaterial;
		yield return new WaitForSeconds(0.1f);
		renderer.material = BaseMaterial;
		yield return new WaitForSeconds(0.2f);
		renderer.material = FlashOutMaterial;
		yield return new WaitForSeconds(0.1f);
		renderer.material = BaseMaterial;
	}

	public virtual void SetDefaultMaterial()
	{
		renderer.material = BaseMaterial;
	}

	public virtual IEnumerator FlashObjectMaterial()
	{
		if (renderer == null)
		{
			yield break;
		}
		renderer.material = DamageMaterial;
		yield return new WaitForSeconds(0.2f);
		renderer.material = BaseMaterial;
		if (Enemy)
		{
			renderer.material.SetTexture("_MainTex", EnemySkin);
		}
	}

	public virtual IEnumerator FlashMaterialColor()
	{
		// The current color is kept so it can be restored after 0.2s.
		BaseColor = renderer.material.color;
		renderer.material.color = SelectionColor;
		yield return new WaitForSeconds(0.2f);
		renderer.material.color = BaseColor;
		if (Enemy)
		{
			renderer.material.SetTexture("_MainTex", EnemySkin);
		}
	}

	public virtual IEnumerator FlashDamageMaterial()
	{
		if (renderer == null)
		{
			yield break;
		}
		// A damage flash returns to the selection material only when this object's Parent is the
		// current pet target, so a selected target stays highlighted.
		Material CurrentMaterial = null;
		if (PetTarget.TargetObject != null)
		{
			if (Parent == PetTarget.TargetObject)
			{
				// CharacterNumber must be a valid index into SelectionMaterial.
				CurrentMaterial = SelectionMaterial[GameController.CharacterNumber];
			}
			else
			{
				CurrentMaterial = BaseMaterial;
			}
		}
		else
		{
			CurrentMaterial = BaseMaterial;
		}
		renderer.material = DamageMaterial;
		yield return new WaitForSeconds(0.2f);
		renderer.material = CurrentMaterial;
		if (Enemy)
		{
			renderer.material.SetTexture("_MainTex", EnemySkin);
		}
	}

	public virtual void SwitchSelectedMaterial()
	{
		if (renderer == null)
		{
			return;
		}
		renderer.material = SelectionMaterial[GameController.CharacterNumber];
		if (Enemy)
		{
			renderer.material.SetTexture("_MainTex", EnemySkin);
		}
	}

	public virtual void PickUpSelected()
	{
		if (SelectionEffect != null)
		{
			Instantiate(SelectionEffect, transform.position, Quaternion.identity);
		}
		// The effect is spawned first, at this object's position, so it still shows after the
		// object is destroyed.
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void AnimateScaleObject(GameObject obj, Vector3 ScaleStart, Vector3 ScaleEnd)
	{
		// Elastic-out scale from ScaleStart to ScaleEnd over 0.75s with no delay.
		AnimateScale.Do(obj, EZAnimation.ANIM_MODE.To, ScaleStart, ScaleEnd, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ElasticOut), 0.75f, 0f, null, null);
	}

	public virtual void ChangeMoveToTargetPosition()
	{
		// SelectionIndicator is hidden from the inspector, so it must be assigned elsewhere before
		// this call.
		PetTarget.MoveToTargetPosition = SelectionIndicator.position;
		print(PetTarget.MoveToTargetPosition);
	}

	public virtual IEnumerator PlayEffect()
	{
		Transform EffectObj = Instantiate(SelectionEffect, transform.position, Quaternion.identity) as Transform;
		((PickUp)gameObject.GetComponent(typeof(PickUp))).SelectionEffect = EffectObj;
		yield return new WaitForSeconds(0.5f);
		// Emission stops after 0.5s, and 2s later the effect is destroyed, giving existing
		// particles time to fade.
		EffectObj.gameObject.particleEmitter.emit = false;
		foreach (Transform child in EffectObj)
		{
			child.gameObject.particleEmitter.emit = false;
		}
		yield return new WaitForSeconds(2f);
		UnityEngine.Object.Destroy(EffectObj.gameObject);
	}

	public virtual void Main()
	{
	}
}
