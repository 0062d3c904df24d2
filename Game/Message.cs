/*
 * Base for game messages. The handler name is "_" plus the type name without its first seven
 * characters, so MessageGateOut targets "_GateOut". The message goes to Messenger.instance when
 * one exists.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class Message
{
	public string listenerType;
	public string functionName;
	
	public Message( string type  )
	{
		listenerType = type;
		functionName = "_" + UnityRuntimeServices.GetTypeOf(this).ToString().Substring(7);
		if(Messenger.instance) Messenger.instance.Send(this);
	}
}
