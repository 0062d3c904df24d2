using UnityEngine;

/// <summary>
/// A pet's or an enemy's projectile: it flies straight on and, reaching a target, reports the hit to its owner, then
/// is gone. A pet's hits an Enemy or a Destructable (the owner's TryAttackProjectile(target)); an enemy's hits the
/// Player (the owner's TryAttackProjectile()). Anything else in its way it passes.
/// </summary>
[System.Serializable]
public class Projectile : MonoBehaviour {

	public float Speed = 15;
	public float LifeTime = 3;
	public LayerMask layerMask;
	private GameObject Owner;

	public virtual void Start()
	{
		Destroy(gameObject, LifeTime);
	}

	// The owner comes as its object, or by name from PetMultiplayerController.
	public virtual void setOwner(object owner)
	{
		Owner = owner as GameObject;
		if (owner is string) Owner = GameObject.Find((string)owner);
	}

	public virtual void Update()
	{
		float step = Speed * Time.deltaTime;
		RaycastHit hit;
		if (Owner != null && Physics.Raycast(transform.position, transform.forward, out hit, step, layerMask))
		{
			GameObject target = hit.transform.gameObject;
			if (Owner.CompareTag("Enemy") ? target.CompareTag("Player") : target.CompareTag("Enemy") || target.CompareTag("Destructable"))
			{
				if (Owner.CompareTag("Enemy"))
					Owner.SendMessage("TryAttackProjectile", SendMessageOptions.DontRequireReceiver);
				else
					Owner.SendMessage("TryAttackProjectile", target, SendMessageOptions.DontRequireReceiver);
				Destroy(gameObject);
				return;
			}
		}
		transform.position += transform.forward * step;
	}
}
