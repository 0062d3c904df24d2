/*
 * Breakable prop that loses hit points from area-effect messages within range. Each hit flashes
 * child materials and pops the scale from 1.5 times back to default. At zero or below it explodes,
 * drops a weighted random pickup, frees any attached target indicator, and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class DestructableObject : MonoBehaviour {
	public float TotalHitPoints = 10;
	public Transform Explosion;
	public Transform[] PickUp;
	public int Points = 150;
	private float HitPoints;
	private Vector3 DefaultScale;
	
	
	public virtual void Start () {
		HitPoints = TotalHitPoints;
		DefaultScale = transform.localScale;
		Messenger.use.Listen("gameplay", this);
	}
	
	public virtual void _AreaEffect (MessageAreaEffect msg) {
		float distance = Vector3.Distance(transform.position, msg.origin.transform.position);
		// The range check is inclusive and measured between the two objects' pivots.
		if(distance <= msg.range) {
			TakeDamage(msg.damage);
		}
	}
	
	public virtual void TakeDamage (float damageAmount) {
		// An object already broken this frame (Destroy waits for the frame's end) takes no more hits.
		if(HitPoints <= 0)
			return;
		HitPoints = HitPoints - damageAmount;
		BroadcastMessage("FlashDamageMaterial");
		
		AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, (DefaultScale * 1.5f), DefaultScale, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ElasticOut), 0.5f, 0, null, null);
		
		if(HitPoints <= 0) {
			Instantiate(Explosion, transform.position, Quaternion.identity);
			// The roll is 0 to 99, so index 0 gets 61 values, 1 gets 30 and 2 gets 9; PickUp
			// therefore needs at least three entries.
			int roll = Random.Range(0,100);
			int randomIndex = 0;
			if(roll <= 60)
				randomIndex = 0;
			if(roll > 60 && roll <= 90)
				randomIndex = 1;
			if(roll > 90)
				randomIndex = 2;
			
			Transform PickUpObject = (Transform)Instantiate(PickUp[randomIndex], transform.position, Quaternion.identity);
			Vector3 pickUpPosition = PickUpObject.position;
			// The pickup is raised 2 units and tipped -90 degrees on x.
			pickUpPosition.y = pickUpPosition.y + 2;
			PickUpObject.position = pickUpPosition;
			PickUpObject.eulerAngles = new Vector3(-90f, 0f, 0f);
			
			Transform indicator = transform.Find("TargetIndicator(Clone)");
			if(indicator != null) {
				// Unparented first so the indicator survives the Destroy below.
				indicator.transform.parent = null;
				indicator.SendMessage("Reset");
			}
			
			MessageAward msgAward = new MessageAward(Points, 1, "","");
			
			Destroy(gameObject);
		}
	}
}
