/*
 * Gameplay message with no data, dispatched when built to "_LevelUp" handlers.
 */
using System;

[Serializable]
public class MessageLevelUp : Message
{
	
	public MessageLevelUp() : base("gameplay")
	{
	}
}
