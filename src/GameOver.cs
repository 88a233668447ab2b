using UnityEngine;

public class GameOver : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void Update () {
		// Pitch swings between 0.5 and 1.5, ten radians per second.
		audio.pitch = 1 + Mathf.Sin(Time.time * 10)/2;
	}
}
