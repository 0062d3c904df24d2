/*
 * Destroys the object once its renderer is no longer visible to any camera.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeOutTrail : MonoBehaviour
{
	public virtual void OnBecameInvisible()
	{
		Destroy(gameObject);
	}
}
