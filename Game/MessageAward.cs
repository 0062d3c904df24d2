/*
 * Gameplay award message with amount, type, text and stat label, dispatched when built to handlers
 * named "_Award".
 */
using System;

[Serializable]
public class MessageAward : Message
{
	public int awardAmount;
	public int awardType;
	public string awardText;
	public string awardStat;
	
	public MessageAward( int awardAmount, int awardType, string awardText, string awardStat  ) : base("gameplay")
	{
		this.awardAmount = awardAmount;
		this.awardType = awardType;
		this.awardText = awardText;
		this.awardStat = awardStat;
	}
}
