/*
 * Gameplay message with no data, dispatched when built to "_CleanOff" handlers.
 */
using System;

[Serializable]
public class MessageCleanOff : Message
{
	
	public MessageCleanOff() : base("gameplay")
	{
	}
}
