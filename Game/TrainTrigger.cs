using UnityEngine;

/// <summary>
/// A training target: when the pet reaches it, it tells the training game and is collected.
/// </summary>
[System.Serializable]
public class TrainTrigger : MonoBehaviour {
	public virtual void OnTriggerEnter (Collider other) {
		if(other.name == "Player") {
			if(TrainingController.GameOn) new MessageTrainTrigger();
			Destroy(gameObject);
		}
	}
}
