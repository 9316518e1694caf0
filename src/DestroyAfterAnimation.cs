using UnityEngine;

public class DestroyAfterAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Restores normal time flow; no shown code calls it, so it is presumably triggered as an
	/// animation event.
	/// </summary>
	private void HideAfterAnimation()
	{
		Debug.Log("hide after animation called*****");
				Time.timeScale=1;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
