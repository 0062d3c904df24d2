using UnityEngine;

[System.Serializable]
public class Door : MonoBehaviour {
	
	/// <summary>
	/// Sent by the pet when it walks into the door holding a key: the door stops blocking and plays
	/// its open clip, if it has one.
	/// </summary>
	public virtual void OpenDoor () {
		collider.enabled = false;
		if(animation != null) {
			animation.Play();
		}
	}
}
