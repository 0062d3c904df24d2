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
		// Lerping toward 0 by a fraction each frame slows as alpha drops and never reaches 0, so
		// the object is destroyed below 0.05 alpha.
		float temp_a = Mathf.Lerp(renderer.material.color.a, 0, Time.deltaTime * FadeRate);
		Color temp__11 = renderer.material.color;
		temp__11.a = temp_a;
		renderer.material.color = temp__11;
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
