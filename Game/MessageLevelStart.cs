/*
 * Gameplay message with no data, dispatched when built to "_LevelStart" handlers.
 */
using System;

[Serializable]
public class MessageLevelStart : Message
{
	
	public MessageLevelStart() : base("gameplay")
	{
	}
}
