using UnityEngine;

public class PlayButton : MonoBehaviour
{
	public AudioClip[] ClickSound;	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void StartGame() 
	{
		// Loading Bar starts a new game, with a fresh GameState.
		Application.LoadLevel("Bar");
	}
	
	public void OnClick() {
		// Played through a persistent object so the click is still heard after the scene changes.
		StayAliveSound.Instance.PlaySound(ClickSound[Random.Range(0, ClickSound.Length)]);
	}
}
