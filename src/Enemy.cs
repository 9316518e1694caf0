/*
 * Runs one enemy or obstacle under an EnemyManager parent: each frame a live, non-obstacle enemy
 * aims its optional external gun at the object tagged "Car" and starts or stops a shooting
 * coroutine as that target enters or leaves shootingRange. Each shot plays a sound, damages the
 * player through the manager and spawns a visual bullet. Damage comes through UpdateLife, which
 * counts the kill and destroys the object, or through collisions, which can trigger the explosion
 * sequence. That sequence disables every script on the object, this one included.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {
	
	public bool isActive;
	public bool isShootingActive;
	public float shootingRange;
	public int life=100;
	public int hitPower;
	public float delayBetweenShoot;
	public bool continuousShoot;
	public bool isMoveable;
	private bool isDead;
	public bool isObstacles;
	public  GameObject externalGun;
	private GameObject player;
	
	private GameObject bullet;
	
	private EnemyManager enemyManager;
	private IEnumerator shootRoutine;
	// Use this for initialization
	void Start () {
		// The parent must carry an EnemyManager, because every sound, damage and prefab lookup
		// below goes through it.
		enemyManager = transform.parent.GetComponent<EnemyManager>();

		if(!isObstacles)
		{	
			isDead = false;
			// The first child marks where spawned bullets appear, so a non-obstacle enemy needs at
			// least one child.
			bullet = transform.GetChild(0).gameObject;
			Debug.Log(bullet.name+" bullets name*******");
			player = enemyManager.player;
			// The target is found by its "Car" tag, and the assignment just above is replaced by
			// it.
			player = GameObject.FindGameObjectWithTag("Car");
			Debug.Log(player.name+"object **************************");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(isDead || isObstacles)
			return;
		
		if(!isObstacles && externalGun){
			externalGun.transform.LookAt(player.transform);
		}


		// The shoot coroutine resets isShootingActive after one shot, so while the player stays in
		// range this starts a new shot on the next frame. The result is one shot every
		// delayBetweenShoot seconds.
		if(!isShootingActive && Vector3.Distance(player.transform.position,transform.position)<shootingRange){
			fire();
		}
		
		if(isShootingActive && Vector3.Distance(player.transform.position,transform.position)>=shootingRange){
			stopShooting();
		}
		
	}
	
	
	public void stopShooting()
	{
		isShootingActive=false;
		if(shootRoutine!=null)
			StopCoroutine(shootRoutine);
		
	}
		
	public void fire()
	{
		isShootingActive=true;
		shootRoutine = shoot();
		StartCoroutine(shootRoutine);
	}
	
	/// <summary>
	/// Waits delayBetweenShoot seconds, fires once and ends. Clearing the flag lets Update start
	/// the next shot.
	/// </summary>
	private IEnumerator shoot()
	{
			yield return new WaitForSeconds(delayBetweenShoot);
			fireBullet();
		isShootingActive = false;
	}
	
	public void fireBullet()
	{
		Debug.Log("Enemy: Fire bullet Called");
		// With isObstacles set the manager plays the missile clip instead of the gun clip.
		enemyManager.playEnemyShootingClip(isObstacles);				
		// Damage is applied at once and does not depend on the spawned bullet reaching the player.
		enemyManager.updatePlayerHealth(hitPower);
		GameObject spawnBullet =(GameObject)Instantiate(enemyManager.bullet);
		spawnBullet.transform.parent = transform;
		// The visual bullet starts 5 units above the marker child, in this enemy's local space.
		spawnBullet.transform.localPosition = new Vector3(bullet.transform.localPosition.x,bullet.transform.localPosition.y+5f,bullet.transform.localPosition.z);
		spawnBullet.transform.LookAt(player.transform.position);
	}

	/// <summary>
	/// Subtracts lifeVar, and at zero or below stops shooting. The isDead guard counts the kill
	/// only once, as a troop kill or as a car kill depending on the tag. For example, life 100 hit
	/// three times for 40 drops to 60, then 20, then -20, and dies on the third hit.
	/// </summary>
	public void UpdateLife(int lifeVar)
	{
		life=life-lifeVar;
		
		if(life <= 0)
		{
			stopShooting();
			if(!isDead)
			{
				isDead = true;	
				if(gameObject.tag=="EnemyTroop")
				{
					enemyManager.updateEnemyKillCount();
				}	
				else
				{	
					enemyManager.updateCarShotCount();
				}
				GameObject explode = Instantiate(enemyManager.explosionParticles,transform.position,transform.rotation) as GameObject;
                Destroy(gameObject,0f);
                // The explosion outlives the destroyed enemy and is removed after 1.5 seconds.
                Destroy(explode, 1.5f);
			}
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		bool isActive=transform.GetComponent<Enemy>().isActiveAndEnabled;
		if(isActive)
		{	
			if(collision.gameObject.tag=="bullet")
			{
				// Each bullet costs one point and the explosion starts only once life is below
				// zero. A life of 100 therefore takes 101 bullet hits.
				life--;
				if(life<0)
				{	
					if(!isObstacles)
					{
						startAnimation();
					}else{
						Instantiate(enemyManager.bigExplosionParticles,transform.position,transform.rotation);
						gameObject.SetActive(false);
					}
				}
			}else if(collision.gameObject.tag=="Car"){
				enemyManager.updatePlayerHealth(hitPower);
			}else if(collision.gameObject.tag=="rocket"){
				if(!isObstacles)
				{
					startAnimation();
				}
			}
		 }
	}
	
	private void startAnimation(){
		GameObject explosion = Instantiate(enemyManager.explosionParticles,transform.position,transform.rotation) as GameObject;
		Instantiate(enemyManager.bigExplosionParticles,transform.position,transform.rotation);
		
		// The listed AI car tags have life set to 1. For any other tag, the first script on the
		// explosion is disabled.
		if(gameObject.tag=="aicar" || gameObject.tag=="aicar2" ||gameObject.tag=="aicar3" ||gameObject.tag=="aicar4"){
            life=1;
		}else{
			explosion.GetComponent<MonoBehaviour>().enabled=false;
		}
		
		if(gameObject.CompareTag("aicar")){
			GameObject.FindGameObjectWithTag("raceEnd").GetComponent<RaceEndScript>().isBusted=true;
			GameObject.FindGameObjectWithTag("raceEnd").GetComponent<RaceEndScript>().printScore();
		}
		
		// Disabling all scripts includes this Enemy, which stops Update and collision handling
		// afterwards. The kinematic rigidbody freezes the wreck in place.
		disableAllScripts();
		explosion.transform.parent = transform.GetChild(1);
		gameObject.rigidbody.isKinematic=true;
	}

	/// <summary>
	/// Casts a 50-unit ray forward from one unit above the enemy. If the ray hits the "Car", the
	/// enemy disables its scripts and an "aicar" marks the race as busted.
	/// </summary>
	private void drawRaycast(){
		
		 float distance = 50;
		 Vector3 rayStartingPoint= new Vector3(transform.position.x,transform.position.y+1,transform.position.z);
		 Ray ray = new Ray(rayStartingPoint,transform.TransformDirection(Vector3.forward )* distance);
		 Debug.DrawRay(rayStartingPoint, transform.TransformDirection(Vector3.forward) * distance);
		
		RaycastHit hit;
	if (Physics.Raycast(ray, out hit, distance)) {
			if(hit.transform.gameObject.CompareTag("Car")){
				Debug.Log(hit.transform.tag+"********ray cast was hitted ***************");
					disableAllScripts();
				if(gameObject.CompareTag("aicar"))
				{
					GameObject.FindGameObjectWithTag("raceEnd").GetComponent<RaceEndScript>().isBusted=true;
					GameObject.FindGameObjectWithTag("raceEnd").GetComponent<RaceEndScript>().printScore();
				}
	  		}

			
		}
	}

	private void disableAllScripts(){
		MonoBehaviour[] mObj =gameObject.GetComponents<MonoBehaviour>();
		foreach(MonoBehaviour mono in mObj){
			mono.enabled = false;
		}
	}
}
