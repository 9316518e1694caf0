/*
 * Holds the shared prefabs and clips used by the enemies below it, forwards damage to the player
 * controller and counts troop and car kills.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour {
	
	public  GameObject bullet;
	public  GameObject sniperBullet;
	public  GameObject explosionParticles;
	public  GameObject bigExplosionParticles;
	public  GameObject player;
	private int[,] levelEnemyCount;
	private int[,] levelEnemyKillCount;
	private GameObject[] enemyTroops;
	private GameObject[] enemyCars;
	private int enemyCarKillCount;
	private int enemyTroopsKillCount;
	public  AudioClip enemyShootingClip;
	public  AudioClip enemyMissileClip;
	public JoyStickFPSController joyStickFpsController;

	
	// Use this for initialization
	void Start () {
	
	}
	
	void Awake(){
		// Runs in Awake so player is already set when each Enemy reads it in Start.
		player = GameObject.FindGameObjectWithTag("Car");
	}
	
	public void playEnemyShootingClip(bool isHelicopter){
		// isHelicopter selects the missile clip; the sound plays at the manager's position, not
		// the enemy's.
		AudioSource.PlayClipAtPoint(isHelicopter ? enemyMissileClip : enemyShootingClip, transform.position);
	}
	

	public void updatePlayerHealth(int health){
		// With no controller assigned, player damage is ignored.
		if(joyStickFpsController){
			joyStickFpsController.updatePlayerHealth(health);
			Debug.Log("update player heatyh ****************");
		}
	}
	
		
	public void updateEnemyHealth(int health,RaycastHit hit){
		// The hit object must carry an Enemy component, which subtracts the given amount from its
		// life.
		hit.transform.gameObject.GetComponent<Enemy>().UpdateLife(health);
	}
	
	

	private void enableEnemyGroup(){
		// Two identical 10-by-2 tables are filled here, one row per entry.
		levelEnemyCount = new int[,]{{0,2},{1,1},{2,1},{1,2},{2,2},{2,3},{5,0},{3,3},{0,6},{4,3}};
		levelEnemyKillCount = new int[,]{{0,2},{1,1},{2,1},{1,2},{2,2},{2,3},{5,0},{3,3},{0,6},{4,3}};
		
		
	}
	
	public void updateCarShotCount()
	{
		enemyCarKillCount++;
	}
	
	public void updateEnemyKillCount()
	{
		enemyTroopsKillCount++;
	}
	
	public bool checkIfLevelComplete()
	{
		bool isEnemyTroops=false;
		bool isEnemyCars=false;
		
		if(isEnemyTroops && isEnemyCars)
		{
			return true;
		}
		return false;
	}
}
