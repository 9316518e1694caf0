/*
 * Drives the gun in its first child and the scope interface. Firing is passed down to the Gun, and
 * the Gun's hit test comes back up here and on to the joystick controller's raycast. enableScope
 * toggles between crosshair and scope views.
 */
using UnityEngine;

public class GunsManager : MonoBehaviour {

	private GameObject[] guns;
	private Gun gun;
	public GameObject scopeButton;
	public GameObject gunParticles;
	public GameObject crossHair;
	public GameObject scope;
	public Camera crossHairCamera;
	public GameObject bulletShots;
	public GameObject zoomLever;
	public JoyStickFPSController joyStickFpsController;
	
	
	private bool isScopeEnable;
	
	// Player bullet 
	public GameObject playerBullet;
	public GameObject playerMissile;
	// Use this for initialization
	
		
	void Awake()
	{
		// Only the first child's Gun is used; further children are ignored.
		gun =transform.GetChild(0).gameObject.GetComponent<Gun>();
		isScopeEnable=false;
	}

	
	
	//scope button click
	public void enableScope()
	{
		// Switching on needs a scoped gun and hides the crosshair and the gun's first child.
		// Switching off resets the camera to a field of view of 60, returns the zoom lever to y 0
		// and restores the crosshair.
		if(!isScopeEnable)
		{
			if(gun.isScoped)
			{
				isScopeEnable = true;
				crossHair.SetActive(false);
				scope.SetActive(true);
				gun.transform.GetChild(0).gameObject.SetActive(false);
			}	
		}else{
			crossHairCamera.fieldOfView = 60;
			Vector3 leverPosition=zoomLever.transform.localPosition;
			leverPosition.y=0;
			zoomLever.transform.localPosition=leverPosition;
			isScopeEnable=false;
			crossHair.SetActive(true);
			scope.SetActive(false);
			gun.transform.GetChild(0).gameObject.SetActive(true);
		}
	}
	
	public bool getScopeStatus()
	{
		return isScopeEnable;
	}
	
	public float getCrossHairValue()
	{
		return crossHairCamera.fieldOfView;
	}
	
	public float getScopePower()
	{
		return gun.scopePower;
	}
		
	
	public void shoot(){
	}
	
	public bool isInShoot()
	{
		// True during the cooldown after each shot, lasting the gun's fireRate.
		return gun.isBulletShot;
	}
	
	public void startFire(){
		gun.fire();
	}
	
	public void stopFire(){
		gun.stopFire();
	}
	
	public void shootRayCastToEnemy()
	{
		// Called back from Gun.shoot, so hit detection lives in the controller.
		joyStickFpsController.rayCastDetection();
	}
}
