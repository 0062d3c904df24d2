/*
 * Same entrance as PickUp: it finds the Player, scales in from 1.5 times its size, is pushed along
 * its local Z and plays its sound, but it has no timer, fade or self-destruction.
 */
using UnityEngine;
using System;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class PickUpKey : MonoBehaviour
{
	public Renderer objRenderer;
	public Transform DeathFX;
	private Transform Player;
	private float DistanceToPlayer;
	private Transform FX;
	[HideInInspector]
	public Transform SelectionIndicator;
	[HideInInspector]
	public Transform SelectionEffect;
	
	public virtual void  Start()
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
		rigidbody.AddRelativeForce(0,0,150);
		// GetFloat returns 0 if SoundVolume was never saved, which mutes the sound.
		audio.volume = PlayerPrefs.GetFloat("SoundVolume");
		audio.Play();
	}
	
	public virtual void  Main()
	{
	}
}
