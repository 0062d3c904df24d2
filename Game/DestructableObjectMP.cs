using System;
using UnityEngine;

/// <summary>
/// Hit points are kept in step across both devices. Local damage sends the damage dealt under
/// this object's name, and each device rolls its own drop.
/// </summary>
[Serializable]
public class DestructableObjectMP : MonoBehaviour
{
	public float TotalHitPoints;
	public Transform Explosion;
	public Transform[] PickUp;
	private float HitPoints;

	public DestructableObjectMP()
	{
		TotalHitPoints = 10;
	}

	public virtual void Start()
	{
		HitPoints = TotalHitPoints;
	}

	public virtual void TakeRemoteDamage(string damageAmount)
	{
	    // The value received is the other device's damage, so hits dealt on both devices at
	    // nearly the same time all count.
	    if (!(HitPoints > 0))
	    {
	        return;
	    }
	    HitPoints -= float.Parse(damageAmount, System.Globalization.CultureInfo.InvariantCulture);
	    ResolveDamage();
	}

	public virtual void TakeDamage(float damageAmount)
	{
		if (!(HitPoints > 0))
		{
			return;
		}
		HitPoints -= damageAmount;
		GameKitBinding.sendData(name, "TakeRemoteDamage", damageAmount.ToString(System.Globalization.CultureInfo.InvariantCulture), true);
		this.ResolveDamage();
	}

	public virtual void ResolveDamage()
	{
		BroadcastMessage("FlashObjectMaterial");
		// Written as !(x > 0), so zero, negative values and NaN all destroy the object.
		if (!(HitPoints > 0))
		{
			UnityEngine.Object.Instantiate(this.Explosion, transform.position, Quaternion.identity);
			// Range(0, 100) yields 0..99. Rolls 0–60 pick index 0 (61%), 61–90 index 1 (30%) and
			// 91–99 index 2 (9%). PickUp needs at least three entries.
			int roll = UnityEngine.Random.Range(0, 100);
			int pickUpIndex = 0;
			if (roll <= 60)
			{
				pickUpIndex = 0;
			}
			if (roll > 60 && roll <= 90)
			{
				pickUpIndex = 1;
			}
			if (roll > 90)
			{
				pickUpIndex = 2;
			}
			Transform pickUp = (Transform)UnityEngine.Object.Instantiate(this.PickUp[pickUpIndex], transform.position, Quaternion.identity);
			Vector3 position = pickUp.position;
			position.y = position.y + 2;
			pickUp.position = position;
			// The pointer is detached and reset before Destroy so it survives the object's
			// removal.
			Transform indicator = transform.Find("TargetIndicator(Clone)");
			if (indicator != null)
			{
				indicator.transform.parent = null;
				indicator.SendMessage("Reset");
			}
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
