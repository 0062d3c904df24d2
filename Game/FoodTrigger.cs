using UnityEngine;

/// <summary>
/// Dropped food: when the pet reaches it, it sends its amount to the feeding game and is eaten.
/// </summary>
[System.Serializable]
public class FoodTrigger : MonoBehaviour {
	public float amount = 0.25f;
	
	public virtual void OnTriggerEnter (Collider other) {
		if(other.name == "Player") {
			new MessageFoodTrigger(amount);
			Destroy(gameObject);
		}
	}
}
