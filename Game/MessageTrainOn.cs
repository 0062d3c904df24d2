/*
 * A message for the "gameplay" channel that carries no data.
 */
using System;

[Serializable]
public class MessageTrainOn : Message
{
    public MessageTrainOn() : base("gameplay")
    {
    }
}
