using UnityEngine;

[System.Serializable]
public class LevelExit : MonoBehaviour {
	private bool Active = true;
	
	/// <summary>
	/// Ends the level the first time the player walks in.
	/// </summary>
	public virtual void OnTriggerEnter (Collider other) {
		if(other.tag == "Player" && Active) {
			Active = false;
			new MessageLevelFinish();
		}
	}
}
