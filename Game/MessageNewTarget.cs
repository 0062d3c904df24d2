/*
 * Gameplay message with no data, dispatched when built to "_NewTarget" handlers.
 */
using System;

[Serializable]
public class MessageNewTarget : Message
{
	
	public MessageNewTarget() : base("gameplay")
	{
	}
}
