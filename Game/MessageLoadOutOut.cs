/*
 * Gameplay message with no data, dispatched when built to "_LoadOutOut" handlers.
 */
using System;

[Serializable]
public class MessageLoadOutOut : Message
{
	
	public MessageLoadOutOut() : base("gameplay")
	{
	}
}
