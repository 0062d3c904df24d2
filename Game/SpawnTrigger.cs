/*
 * The first time Player enters the trigger, Spawn is broadcast to this object and its children.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnTrigger : MonoBehaviour
{
	private bool SpawnTriggerActive = true;

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.name == "Player")
		{
			if (SpawnTriggerActive)
			{
				this.BroadcastMessage("Spawn");
			}
			SpawnTriggerActive = false;
		}
	}
}
