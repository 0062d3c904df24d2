/*
 * Spawned reward item with a limited life. Start finds the Player, scales the item in from 1.5
 * times its size, pushes it along its local Z and plays its sound at the saved volume. After
 * lifeTime seconds it starts FadeOut, which blinks the renderer for 1.5 seconds, faster near the
 * end, then spawns DeathFX and destroys the item. TurnOffEffect stops the selection particle
 * emitters and deletes that effect two seconds later.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class PickUp : MonoBehaviour
{
	public float lifeTime;
	public Renderer objRenderer;
	public Transform DeathFX;
	private Transform Player;
	private float DistanceToPlayer;
	private Transform FX;
	[HideInInspector]
	public Transform SelectionIndicator;
	[HideInInspector]
	public Transform SelectionEffect;
	
	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, which is what lets it wait lifeTime seconds.
	/// </summary>
	public virtual IEnumerator Start()
	{
		Player = (Transform)GameObject.Find("Player").GetComponent(typeof(Transform));
		AnimateScale.Do(gameObject
            , EZAnimation.ANIM_MODE.From
            , transform.localScale * 1.5f
            , transform.localScale
            , EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear)
            , 1f
            , 0.1f
            , null
            , null);
		// Force along the item's own Z axis, so it moves the way it was spawned facing; the object
		// needs a Rigidbody.
		rigidbody.AddRelativeForce(0,0,150);
		audio.volume = PlayerPrefs.GetFloat("SoundVolume");
		audio.Play();
		yield return new WaitForSeconds(lifeTime);
		StartCoroutine_Auto(FadeOut());
	}
	
	public virtual IEnumerator FadeOut()
	{
		// Five 0.2 s steps and then five 0.1 s steps give 1.5 s of blinking before the death
		// effect.
		objRenderer.enabled = false;
		yield return new WaitForSeconds(0.2f);
		objRenderer.enabled = true;
		yield return new WaitForSeconds(0.2f);
		objRenderer.enabled = false;
		yield return new WaitForSeconds(0.2f);
		objRenderer.enabled = true;
		yield return new WaitForSeconds(0.2f);
		objRenderer.enabled = false;
		yield return new WaitForSeconds(0.2f);
		objRenderer.enabled = true;
		yield return new WaitForSeconds(0.1f);
		objRenderer.enabled = false;
		yield return new WaitForSeconds(0.1f);
		objRenderer.enabled = true;
		yield return new WaitForSeconds(0.1f);
		objRenderer.enabled = false;
		yield return new WaitForSeconds(0.1f);
		objRenderer.enabled = true;
		yield return new WaitForSeconds(0.1f);
		FX = (Transform)Instantiate(DeathFX,transform.position,Quaternion.identity);
		FX.parent = null;
		Destroy(gameObject);
	}
	
	public virtual IEnumerator TurnOffEffect()
	{
		// The root emitter and each direct child emitter stop emitting, and the effect is
		// destroyed after the two-second wait; each of them needs a legacy ParticleEmitter.
		SelectionEffect.gameObject.particleEmitter.emit = false;
		foreach(Transform child in SelectionEffect)
		{
			child.gameObject.particleEmitter.emit = false;
		}
		yield return new WaitForSeconds(2);
		Destroy(SelectionEffect.gameObject);
	}
	
	public virtual void  Main()
	{
	}
}
