/*
 * Spawns an enemy at this point under a random name from 0 to 19999 and sends that name with
 * GameKitBinding.sendData; SpawnedByOtherPlayer builds a copy here under a given name.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class SpawnPointMP : MonoBehaviour
{
    public Transform Enemy;

    public void Spawn () {
        //Multiplayer
        Transform newEnemy = (Transform)Instantiate(Enemy, transform.position, Quaternion.identity);
        newEnemy.name = "Enemy" + UnityEngine.Random.Range(0,20000);
        
        GameKitBinding.sendData(this.name, "SpawnedByOtherPlayer", newEnemy.name, true);
    }  
    
    public void SpawnedByOtherPlayer (String enemyName){
        Transform newEnemy = (Transform)Instantiate(Enemy, transform.position, Quaternion.identity);
        newEnemy.name = enemyName;
    }
}
