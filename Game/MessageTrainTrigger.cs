/*
 * A message for the "gameplay" channel that carries no data.
 */
using System;

[Serializable]
public class MessageTrainTrigger : Message
{
    public MessageTrainTrigger() : base("gameplay")
    {
    }
}
