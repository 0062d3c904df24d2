/*
 * Reacts when a collider tagged "Player" enters the trigger. It plays the sound at the saved
 * volume and the clip anim, spawns optional particles, and creates a points award. With
 * probability Chance percent it also drops a pickup. The Active flag is a one-second cooldown, and
 * entries during it are ignored rather than queued.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class TriggerAnim : MonoBehaviour {
	public Transform particleFX;
	public AnimationClip anim;
	public Transform PickUp;
	public int Points = 50;
	public int Chance = 20;
	private bool Active;
	
	public virtual void Start () {
		Active = true;
	}
	
	public virtual void OnTriggerEnter (Collider other) {
		if(other.tag == "Player") {
			StartCoroutine(TouchObject());
		}
	}
	
	public virtual IEnumerator TouchObject () {
		if(Active) {
			Active = false;
			audio.volume = PlayerPrefs.GetFloat("SoundVolume");
			audio.Play();
			animation.Play(anim.name);
			if(particleFX != null) {
				Instantiate(particleFX, transform.position, transform.rotation);
			}
			MessageAward msgAward = new MessageAward(Points, 1, "","");
			
			int roll = Random.Range(0,100);
			// The roll is 0 to 99, so a Chance of 20 passes on 20 values, which is 20 percent.
			if(roll < Chance) {
				Transform PickUpObject = (Transform)Instantiate(PickUp, transform.position, transform.rotation);
				Vector3 pickUpPosition = PickUpObject.position;
				pickUpPosition.y = pickUpPosition.y + 2;
				PickUpObject.position = pickUpPosition;
				PickUpObject.eulerAngles = new Vector3(-90f, 0f, 0f);
			}
			
			yield return new WaitForSeconds (1);
			Active = true;
		}
	}
}
