/*
 * An empty script that RaceScene.Build puts on the player car prefab.
 */
using UnityEngine;

public class NitroScript : MonoBehaviour {
}
