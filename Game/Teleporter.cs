using UnityEngine;

[System.Serializable]
public class Teleporter : MonoBehaviour {
	public Transform Destination;
	
	/// <summary>
	/// Moves the player that walks in to the destination, then tells the gameplay listeners.
	/// </summary>
	public virtual void OnTriggerEnter (Collider other) {
		if(other.tag == "Player") {
			other.transform.position = Destination.position;
			new MessageTeleport();
		}
	}
}
