/*
 * Gameplay message with a float amount, dispatched when built to "_FoodTrigger".
 */
using System;

[Serializable]
public class MessageFoodTrigger : Message
{
	public float amount;
	
	public MessageFoodTrigger( float amount  ) : base("gameplay")
	{
		this.amount = amount;
	}
}
