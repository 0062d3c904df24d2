/*
 * Gameplay message with no data, dispatched when built to "_GateIn" handlers.
 */
using System;

[Serializable]
public class MessageGateIn : Message
{
	
	public MessageGateIn() : base("gameplay")
	{
	}
}
