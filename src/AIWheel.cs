/*
 * Serializable per-wheel data: a WheelCollider with its wheel and tire transforms, drive and steer
 * flags, and skidmark and velocity tracking state.
 */
using System;
using UnityEngine;
[Serializable]
public class AIWheel 
{

	public WheelCollider  collider ;
	public Transform wheelGraphic ;
	public Transform tireGraphic ;
	public bool driveWheel ;
	public bool steerWheel ;
	public  int lastSkidmark = -1;
	public  Vector3 lastEmitPosition = Vector3.zero;
	public  float lastEmitTime = 0f;
	public  Vector3 wheelVelo = Vector3.zero;
	public  Vector3 groundSpeed = Vector3.zero;
	
}
