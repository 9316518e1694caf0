using UnityEngine;

public class ObjectRotation : MonoBehaviour {
	public float speed;
	public bool x;
	public bool y;
	public bool z;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	// Each enabled axis turns independently, so enabling several combines them; speed is degrees
	// per second since it is scaled by frame time.
	if(x)
		transform.Rotate(speed*Time.deltaTime,0f,0f);

	if(y)
		transform.Rotate(0f,speed*Time.deltaTime,0f);

	if(z)
		transform.Rotate(0f,0f,speed*Time.deltaTime);
	}
}
