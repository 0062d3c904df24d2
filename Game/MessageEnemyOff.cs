/*
 * Gameplay message with no data, dispatched when built to "_EnemyOff" handlers.
 */
using System;

[Serializable]
public class MessageEnemyOff : Message
{
	
	public MessageEnemyOff() : base("gameplay")
	{
	}
}
