/*
 * Gameplay message naming a stat and an integer change, dispatched when built to "_StatMod"
 * handlers.
 */
using System;

[Serializable]
public class MessageStatMod : Message
{
	public string statType;
	public int statAmount;
	
	public MessageStatMod( string statType, int statAmount  ) : base("gameplay")
	{
		this.statType = statType;
		this.statAmount = statAmount;
	}
}
