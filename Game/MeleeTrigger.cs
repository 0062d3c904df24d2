using UnityEngine;

/// <summary>
/// The melee sphere a pet spawns where its hit lands: sized to the attack radius, gone a moment later.
/// </summary>
[System.Serializable]
public class MeleeTrigger : MonoBehaviour {

	public float size;

	public virtual void Start()
	{
		transform.localScale = Vector3.one * size;
		Destroy(gameObject, 0.2f);
	}
}
