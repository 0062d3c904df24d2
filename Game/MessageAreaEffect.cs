/*
 * Gameplay message for an area hit (origin, range, damage, knockback), dispatched when built to
 * "_AreaEffect" handlers.
 */
using UnityEngine;
using System;

[Serializable]
public class MessageAreaEffect : Message
{
	public GameObject origin;
	public float range;
	public int damage;
	public float knockback;
	
	public MessageAreaEffect( GameObject origin, float range, int damage, float knockback  ) : base("gameplay")
	{
		this.origin = origin;
		this.range = range;
		this.damage = damage;
		this.knockback = knockback;
	}
}
