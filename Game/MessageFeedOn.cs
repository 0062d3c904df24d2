/*
 * Gameplay message with no data, dispatched when built to "_FeedOn" handlers.
 */
using System;

[Serializable]
public class MessageFeedOn : Message
{
	
	public MessageFeedOn() : base("gameplay")
	{
	}
}
