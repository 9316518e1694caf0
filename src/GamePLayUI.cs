/*
 * An empty script that RaceScene.Build adds to the race controller.
 */
using UnityEngine;

public class GamePLayUI : MonoBehaviour {
}
