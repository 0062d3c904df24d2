/*
 * Gameplay message with no data, dispatched when built to "_LoadOutIn" handlers.
 */
using System;

[Serializable]
public class MessageLoadOutIn : Message
{
	
	public MessageLoadOutIn() : base("gameplay")
	{
	}
}
