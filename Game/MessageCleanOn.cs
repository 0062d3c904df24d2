/*
 * Gameplay message with no data, dispatched when built to "_CleanOn" handlers.
 */
using System;

[Serializable]
public class MessageCleanOn : Message
{
	
	public MessageCleanOn() : base("gameplay")
	{
	}
}
