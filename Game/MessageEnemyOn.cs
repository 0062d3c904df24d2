/*
 * Gameplay message announcing an enemy's name, level text and health, dispatched when built to
 * "_EnemyOn" handlers.
 */
using System;

[Serializable]
public class MessageEnemyOn : Message
{
	public string enemyName;
	public string enemyLevel;
	public float enemyHealth;
	
	public MessageEnemyOn( string enemyName, string enemyLevel, float enemyHealth  ) : base("gameplay")
	{
		this.enemyName = enemyName;
		this.enemyLevel = enemyLevel;
		this.enemyHealth = enemyHealth;
	}
}
