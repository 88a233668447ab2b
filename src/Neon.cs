/*
 * Makes a neon sign flicker by switching its renderer off for a short random time at random
 * intervals, playing a random clip each time it goes dark.
 */
using UnityEngine;

public class Neon : MonoBehaviour {
	public AudioClip[] Clips;
	private float m_currentBlinkTime;
	
	private float m_currentBlinkCooldown;
	public float MinNextBlink = 1;
	public float MaxNextBlink = 3;
	
	public float MinBlink = 0.1f;
	public float MaxBlink = 0.2f;
	
	// Use this for initialization
	void Start () {
		m_currentBlinkCooldown = Random.Range(MinNextBlink, MaxNextBlink);
	}
	
	// Update is called once per frame
	void Update () {
		if(renderer.enabled) {
			m_currentBlinkCooldown -= Time.deltaTime;
			if(m_currentBlinkCooldown <= 0) {
				m_currentBlinkCooldown = Random.Range(MinNextBlink, MaxNextBlink);
				
				renderer.enabled = false;
				AudioSource.PlayClipAtPoint(Clips[Random.Range(0, Clips.Length)], Vector3.zero);
			}
		} else {
			// The off time used here was drawn when the sign last came back on; it starts at 0, so
			// the first blink lasts only one frame.
			m_currentBlinkTime -= Time.deltaTime;
			if(m_currentBlinkTime <= 0) {
				m_currentBlinkTime = Random.Range(MinBlink, MaxBlink);
				
				renderer.enabled = true;
			}
		}
	}
}
