/*
 * Quits the application when Escape is released, checked each frame on Android only.
 */
using System;
using UnityEngine;

[Serializable]
public class Quit : MonoBehaviour
{
	public Quit()
	{
	}

	public virtual void Update()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				Application.Quit();
			}
		}
	}

	public virtual void Main()
	{
	}
}
