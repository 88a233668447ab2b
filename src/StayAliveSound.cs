using UnityEngine;

/// <summary>
/// Persistent audio source so UI sounds outlive scene loads.
/// </summary>
public class StayAliveSound : MonoBehaviour
{
	public static StayAliveSound Instance;
	
	// Use this for initialization
	void Start ()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void PlaySound(AudioClip clip) {
		// Replaces any clip already playing.
		audio.clip = clip;
		audio.Play();
	}
}
