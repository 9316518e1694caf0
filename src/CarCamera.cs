/*
 * Holds only a target transform, with no behaviour of its own.
 */
using UnityEngine;

public class CarCamera : MonoBehaviour {
	public Transform target;
}
