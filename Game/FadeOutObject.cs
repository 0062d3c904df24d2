/*
 * Waits StartTime seconds, then each frame lerps the material alpha toward zero and destroys the
 * object once alpha reaches 0.05.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FadeOutObject : MonoBehaviour
{
	public float FadeRate = 2f;
	public float StartTime = 1f;
	private bool StartFade = false;

	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(StartTime);
		StartFade = true;
	}

	public virtual void Update()
	{
		if (!StartFade)
		{
			return;
		}
		// The lerp closes a fraction of the gap each frame and never reaches zero, hence the
		// threshold.
		float alpha = Mathf.Lerp(renderer.material.color.a, 0, Time.deltaTime * FadeRate);
		Color color = renderer.material.color;
		color.a = alpha;
		renderer.material.color = color;
		if (!(renderer.material.color.a > 0.05f))
		{
			KillObject();
		}
	}

	public virtual void KillObject()
	{
		Destroy(gameObject);
	}
}
