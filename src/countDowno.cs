/*
 * Loads the player's chosen car and holds the race start until a countdown ends. Start
 * instantiates the car first, because the StartRace coroutine reads the car field right away to
 * get its Car and NitroScript components. The coroutine freezes player driving and nitro and hides
 * the positions label, counts down, then enables the AI cars, nitro and player control, shows the
 * label, and hands the new car to the main camera's CarCameraScript.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class countDowno : MonoBehaviour {
	public int countMax;
	private int countDown;
	private bool onOff;
	private GameObject car;
	private GamePLayUI  gplayUIScript;
	private CarCamera carCamera ;
	private GameObject CarCameraObj ;
	public GameObject CarPositionsLbl;
	private Color32[] CAR_COLORS_VALUE = new Color32[]{new Color32(136,136,136,2),new Color32(125,0,0,1),new Color32(49,21,1,1),new Color32(13,0,109,1),new Color32(49,1,0,19),new Color32(216,168,0,1),new Color32(61,61,61,1)};
	private String[] CURRENT_PLAYER_CAR_COLORS = new String[]{"playerCar1Color","playerCar2Color","playerCar3Color","playerCar4Color","playerCar5Color","playerCar6Color","playerCar7Color"};
	public virtual void  Start (){

		gplayUIScript = GetComponent(typeof(GamePLayUI)) as GamePLayUI;
		loadPlayerCar ();
		StartCoroutine(StartRace());


	}
	public virtual void  loadPlayerCar (){
		// The saved CarId is zero-based while prefab names start at 1, so the default of 0 loads
		// Prefabs/PlayerCar1.
		int carId = 1 + PlayerPrefs.GetInt("CarId",0);
		Debug.Log("Prefabs/PlayerCar" + carId );
		GameObject tempCarPref = Resources.Load("Prefabs/PlayerCar" + carId ) as GameObject;
		// Spawned at the position and rotation stored on the prefab itself.
		GameObject newCar = Instantiate(tempCarPref,tempCarPref.transform.position,tempCarPref.transform.rotation) as GameObject;
		GameObject playerBodyObj = GameObject.FindGameObjectWithTag("playerBody");
		car = newCar;
	}
	/// <summary>
	/// Objects tagged aicar, aicar2 and aicar4 must exist in the scene, because their AICarScript
	/// components are switched on once the count finishes.
	/// </summary>
	public virtual IEnumerator StartRace (){
	
		GameObject AiCar1 = GameObject.FindGameObjectWithTag("aicar");
		GameObject AiCar2 = GameObject.FindGameObjectWithTag("aicar2");
		GameObject AiCar3 = GameObject.FindGameObjectWithTag("aicar3");
		GameObject AiCar4 = GameObject.FindGameObjectWithTag("aicar4");
		
		if(AiCar1==null)Debug.Log("aicar1 is null");
		var playerDrivingscript = car.GetComponent(typeof(Car)) as Car;
		
		var nitroScript = car.GetComponent(typeof(NitroScript)) as NitroScript;
		
		var AIDrivingscript  = AiCar1.GetComponent(typeof(AICarScript)) as AICarScript;
		var AIDrivingscript2  = AiCar2.GetComponent(typeof(AICarScript)) as AICarScript;
		var AIDrivingscript4  = AiCar4.GetComponent(typeof(AICarScript)) as AICarScript;

		nitroScript.enabled = false;
		
		//car positions
	    CarPositionsLbl.SetActive(false);
		
		playerDrivingscript.enabled = false;
		
		countDown = countMax;
		// Each step is two 0.25 s waits that toggle onOff, and countDown only drops on the second
		// wait, so a step lasts 0.5 s. The loop runs countMax+1 steps: countMax 3 gives 4 steps,
		// or 2 seconds.
		while(countDown >= 0){
			if(onOff){
				yield return new WaitForSeconds(0.25f);
				onOff = false;
				countDown--;
			}
			else{
			
				onOff = true;
				yield return new WaitForSeconds(0.25f);
			}
			
		}
		
		AIDrivingscript.enabled = true;
		AIDrivingscript2.enabled = true;
		AIDrivingscript4.enabled = true;
		nitroScript.enabled = true;
		
		GameObject.FindGameObjectWithTag("scamera").SetActive(false);
		
		GameObject.FindGameObjectWithTag("twc").SetActive(false);
		
		playerDrivingscript.enabled = true;
		
		//car positions

		CarPositionsLbl.SetActive(true);
		
		if(carCamera != null)
		{
			GameObject PlayCarCOM = GameObject.Find("CenterOfMass");
			carCamera.target = PlayCarCOM.transform ;
			
		}
		MonoBehaviour[] scripts = null;
		// Enables every MonoBehaviour on each of the three AI cars, not only AICarScript.
		scripts = AiCar1.GetComponents<MonoBehaviour>();
		
		foreach(MonoBehaviour script in scripts) script.enabled = true;
		
		scripts = AiCar2.GetComponents<MonoBehaviour>();
		foreach(MonoBehaviour script in scripts) script.enabled = true;
		
		scripts = AiCar4.GetComponents<MonoBehaviour>();
		foreach(MonoBehaviour script in scripts) script.enabled = true;
		
		(GameObject.FindGameObjectWithTag("guncontroller").GetComponent<MonoBehaviour>()).enabled = true;
		
		((CarCameraScript)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(CarCameraScript))).car=car.transform.GetChild(0);
		((CarCameraScript)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(CarCameraScript))).carObj=car;
	}
}
