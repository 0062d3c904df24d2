/*
 * Gameplay message with no data; TrainingController._GateOut receives it when built.
 */
using System;

[Serializable]
public class MessageGateOut : Message
{
	
	public MessageGateOut() : base("gameplay")
	{
	}
}
