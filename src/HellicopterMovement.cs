using UnityEngine;

public class HellicopterMovement : MonoBehaviour {

	public Transform targetAiCar;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Aims 10 units above the car rather than at its pivot; the target must be assigned.
		transform.LookAt(new Vector3(targetAiCar.position.x,targetAiCar.position.y+10,targetAiCar.position.z));
	}
}
