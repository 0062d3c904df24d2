/*
 * Gameplay message with no data, dispatched when built to "_Teleport" handlers.
 */
using System;

[Serializable]
public class MessageTeleport : Message
{
	
	public MessageTeleport() : base("gameplay")
	{
	}
}
