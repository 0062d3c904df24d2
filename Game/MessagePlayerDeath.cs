/*
 * Gameplay message with no data, dispatched when built to "_PlayerDeath" handlers.
 */
using System;

[Serializable]
public class MessagePlayerDeath : Message
{
	
	public MessagePlayerDeath() : base("gameplay")
	{
	}
}
