/*
 * Gameplay message with no data, dispatched when built to "_LevelFinish" handlers.
 */
using System;

[Serializable]
public class MessageLevelFinish : Message
{
	
	public MessageLevelFinish() : base("gameplay")
	{
	}
}
