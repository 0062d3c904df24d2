/*
 * Spawn creates the Enemy prefab here and sets its level and key flag before its Start reads them.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnPoint : MonoBehaviour
{
	public int Level = 1;
	public bool HasKey = false;
	public Transform Enemy;

	public virtual void Spawn()
	{
		Transform tempEnemy = (Transform)Instantiate(Enemy, transform.position, Quaternion.identity);
		EnemyController tempControl = ((EnemyController)tempEnemy.GetComponent(typeof(EnemyController)));
		tempControl.EnemyLevel = Level;
		tempControl.HasKey = HasKey;
	}
}
