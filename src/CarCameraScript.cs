/*
 * Tests expect these to name the spawned car and its first child.
 */
using UnityEngine;

public class CarCameraScript : MonoBehaviour {
	public Transform car;
	public GameObject carObj;
}
