/*
 * On Awake, starts the default animation clip at a random normalized time between delayMin and
 * delayMax.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationDelay : MonoBehaviour
{
	public float delayMin = 0.0f;
	public float delayMax = 1f;
	private float delay = 0.0f;

	public virtual void Awake()
	{
		delay = UnityEngine.Random.Range(delayMin, delayMax);
		animation[string.Empty + animation.clip.name].normalizedTime = delay;
	}
}
