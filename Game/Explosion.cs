/*
 * Plays its sound at the stored SoundVolume, throws each DeathObject prefab upward with random
 * velocity and spin, removes its collider after 0.5 s and itself after 3 s. MakeSparks emits six
 * short-lived spark copies.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class Explosion : MonoBehaviour
{
	public Transform[] DeathObject;
	public Transform SparkFX;
	public int DamageAmount = 2;

	public virtual void Start()
	{
		audio.volume = PlayerPrefs.GetFloat("SoundVolume");
		audio.Play();
		Destroy(collider, 0.5f);
		Destroy(gameObject, 3f);
		for (int i = 0; i < DeathObject.Length; i++)
		{
			Transform debris = (Transform)Instantiate(DeathObject[i], transform.position, Quaternion.identity);
			// Int Range excludes the max, so x and z are -3 to 2 and y 10 to 14, each doubled.
			debris.rigidbody.velocity = new Vector3(UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(10, 15), UnityEngine.Random.Range(-3, 3)) * 2;
			debris.rigidbody.angularVelocity = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f)) * 10;
		}
	}

	public virtual void MakeSparks()
	{
		for (int i = 0; i < 6; i++)
		{
			Transform spark = (Transform)Instantiate(SparkFX, transform.position, Quaternion.identity);
			spark.rigidbody.velocity = new Vector3(UnityEngine.Random.Range(-10, 10), UnityEngine.Random.Range(10, 15), UnityEngine.Random.Range(-10, 10)) * 2;
			// Each spark is destroyed after 2 to 3 seconds.
			Destroy(spark.transform.gameObject, UnityEngine.Random.Range(2f, 3f));
		}
	}
}
