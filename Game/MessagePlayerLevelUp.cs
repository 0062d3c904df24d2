/*
 * Gameplay message with no data, dispatched when built to "_PlayerLevelUp" handlers.
 */
using System;

[Serializable]
public class MessagePlayerLevelUp : Message
{
	
	public MessagePlayerLevelUp() : base("gameplay")
	{
	}
}
