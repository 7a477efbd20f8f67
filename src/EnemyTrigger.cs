/*
 * The first time an object named "Player" enters, starts the linked spawner and then disables its
 * own BoxCollider, so it fires only once.
 */
using UnityEngine;

public class EnemyTrigger : MonoBehaviour {

	public EnemySpawnTrigger enemySpawn;

	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player")
		{
			enemySpawn.DoCreateEnemy();
			GetComponent<BoxCollider>().enabled = false;
			
		}
	}
}
