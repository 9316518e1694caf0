/*
 * Logs whether the chased car was busted or got away, by isBusted.
 */
using UnityEngine;

public class RaceEndScript : MonoBehaviour {
	public bool isBusted;

	public void printScore()
	{
		if(isBusted)
			Debug.Log("Race over: the chased car is busted");
		else
			Debug.Log("Race over: the chased car got away");
	}
}
