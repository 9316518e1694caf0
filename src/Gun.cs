/*
 * Handles one weapon under a GunsManager parent. fire calls shoot, which spawns muzzle particles
 * and an ejected cartridge when the player is not in a tank, then asks the manager to raycast for
 * hits. It sets isBulletShot for fireRate seconds as a cooldown flag and removes the particles
 * after 0.05 seconds.
 */
using UnityEngine;
using System.Collections;

public class Gun : MonoBehaviour {

	public int magazineCapacity = 10;
	public float power;
	public float accuracy;
	public float fireRate;
	public AudioClip aClip;
	public AudioClip reloadClip;
	public float scopePower;
	int bulletShots;
	public Transform muzzlePosition;


	private GunsManager gManager;
	public bool isScoped;
	private bool isShooting;
	public GameObject catridge;
	public GameObject cartridgePosition;
	private Animation gunAnimation;
	public bool isBulletShot;
	
	private GameObject fireParticles;
	
	// Use this for initialization
	void Awake () {
		bulletShots = 0;	
	}

	void Start () {
		isBulletShot=false;
		// The parent must hold a GunsManager; shoot reads the controller and particle prefab
		// through it.
		gManager = transform.parent.gameObject.GetComponent<GunsManager>();
	}
	
	public void fire(){
		isShooting=true;
		shoot();
	}
	
	public void stopFire(){
		if(isShooting)
		{
			isShooting=false;
			// The animation is stopped only if fire was called since the last stop.
			transform.animation.Stop();
		}
		
	}

	public void shoot(){
		Debug.Log("Shoot Called");
		
		// Tank mode skips the particles and cartridge but still raycasts and starts the cooldown.
		if(!gManager.joyStickFpsController.isTank){
			
			fireParticles = (GameObject)Instantiate(gManager.gunParticles);
			fireParticles.transform.parent = transform;
			fireParticles.transform.position = muzzlePosition.position;
			fireParticles.transform.rotation = muzzlePosition.rotation;			
			
			GameObject cartridge = (GameObject)Instantiate(catridge);
			cartridge.transform.parent = transform;
			// The cartridge appears one unit above the gun, turned as the gun is.
			cartridge.transform.localPosition = new Vector3(0,1,0);
			cartridge.transform.rotation = transform.rotation;
		}

		gManager.shootRayCastToEnemy();
		isBulletShot=true;
		StartCoroutine(gunCoolDown(fireRate));
		StartCoroutine(removeParticle(fireParticles));
	}
	
	IEnumerator gunCoolDown(float time)
	{
		yield return new WaitForSeconds(time);
		// GunsManager.isInShoot reports this flag, so it reads true for fireRate seconds after
		// each shot.
		isBulletShot=false;
	}
	
	public void enableShoot(bool isShoot)
	{
	}
	
	
	IEnumerator removeParticle(GameObject obj)
	{
		yield return new WaitForSeconds(0.05f);
		Destroy(obj);
	}
		
	public AudioClip getAudioClip()
	{
		return aClip;
	}
	

}
