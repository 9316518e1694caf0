/*
 * An empty script; RaceScene.Build adds it, disabled, to the AI cars.
 */
using UnityEngine;

public class AICarScript : MonoBehaviour {
}
