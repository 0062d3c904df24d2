/*
 * Run as a coroutine, TouchObject plays an optional animation, a particle effect and a sound.
 * While loaded, it also spawns an explosion, one of three random pick-ups and a points award
 * message. A one-second lockout blocks repeat touches, and after a reward the object stays
 * unloaded for 100 more seconds.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class InteractiveObject : MonoBehaviour
{
	public Transform Explosion;
	public Transform[] PickUp;
	public Transform particleFX;
	public AnimationClip anim;
	public Transform emitLocation;
	public Transform PickUpLocation;
	public int Points = 100;
	private bool Active;
	private Vector3 ScaleStart;
	private Vector3 ScaleEnd;
	private bool Loaded;
	
	public virtual void  Start()
	{
		Active = true;
		ScaleStart = transform.localScale;
		ScaleEnd = ScaleStart * 1.2f;
		Loaded = true;
	}
	
	public virtual IEnumerator TouchObject()
	{
		int randomPickUp = 0;
		if(Active)
		{
			if(anim != null)
			{
				animation.Play(anim.name);
			}
			if(particleFX != null)
			{
				Instantiate(particleFX,emitLocation.transform.position,Quaternion.identity);
			}
			Active = false;
			audio.volume = PlayerPrefs.GetFloat("SoundVolume");
			audio.Play();
			if(Loaded)
			{
				Instantiate(Explosion,transform.position,Quaternion.identity);
				// Integer Range(0,100) gives 0–99. That sends 61 rolls to slot 0, 30 to slot 1 and
				// 9 to slot 2, so PickUp needs at least three entries.
				int roll = UnityEngine.Random.Range(0,100);
				if(roll <= 60)
				{
					randomPickUp = 0;
				}
				if(roll > 60 && roll <= 90)
				{
					randomPickUp = 1;
				}
				if(roll > 90)
				{
					randomPickUp = 2;
				}
				Transform PickUpObject = (Transform)Instantiate(PickUp[randomPickUp],PickUpLocation.position,PickUpLocation.rotation);
				// Building the message is what dispatches it, so the object is not kept.
				new MessageAward(Points,1,string.Empty,string.Empty);
				Loaded = false;
			}
			yield return new WaitForSeconds(1);
			Active = true;
			if(!Loaded)
			{
				yield return new WaitForSeconds(100);
				Loaded = true;
			}
		}
	}
	
	public virtual void  Main()
	{
	}
}
