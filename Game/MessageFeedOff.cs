/*
 * Gameplay message with no data, dispatched when built to "_FeedOff" handlers.
 */
using System;

[Serializable]
public class MessageFeedOff : Message
{
	
	public MessageFeedOff() : base("gameplay")
	{
	}
}
