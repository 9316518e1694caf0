using UnityEngine;

public class JoyStickFPSController : MonoBehaviour {
	public bool isTank;
	public int life = 100;
	public GunsManager gunsManager;
	public EnemyManager enemyManager;

	public void updatePlayerHealth(int health)
	{
		life = life - health;
		Debug.Log("Player life: " + life);
	}

	/// <summary>
	/// Casts a ray straight ahead from the crosshair camera; an Enemy on it takes the gun's power.
	/// </summary>
	public void rayCastDetection()
	{
		Transform cam = gunsManager.crossHairCamera.transform;
		RaycastHit hit;
		if(Physics.Raycast(new Ray(cam.position, cam.forward), out hit, 1000f) && hit.transform.GetComponent<Enemy>() != null)
		{
			Gun gun = gunsManager.transform.GetChild(0).GetComponent<Gun>();
			enemyManager.updateEnemyHealth((int)gun.power, hit);
		}
	}
}
