/*
 * Moves a sprite toward the mouse each frame and turns fast side-to-side scrubbing into progress.
 * While horizontal speed is above 1, it plays one of two sounds depending on direction and runs
 * down a two-second timer. Each time the timer runs out, the GameOver sprite moves to the next
 * frame. The third time, the Bar scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimCroutteGameOver : MonoBehaviour
{
	public SpriteRenderer GameOver;

	public Sprite[] Sprites;
	public AudioClip[] SpongeSounds;
	
	private Vector3 m_velocity;
	
	public float SmoothTime = 0.3f;

    private int m_currentSprite;
    private float m_removeVomitCooldown = 2.0f;

    void Start()
	{
	}

	void Update()
	{
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Vector3 newPosition = Vector3.SmoothDamp(transform.position, mousePos, ref m_velocity, SmoothTime);
		
		// Depth is set from the height before this frame's move. At y = -3.57, z = -3 - 15 = -18;
		// at any y of 0 or above, z is -3.
		if (transform.position.y < 0.0f)
		{
			newPosition.z = -3.0f + transform.position.y / 3.57f * 15;
		}
		else
		{
			newPosition.z = -3.0f;
		}
		
		if (newPosition.x < -6.5f) newPosition.x = -6.5f;
		else if (newPosition.x > 6.5f) newPosition.x = 6.5f;
		
		if (newPosition.y > 2.16f) newPosition.y = 2.16f;
		else if (newPosition.y < -3.5f) newPosition.y = -3.5f;
		
		transform.position = newPosition;

        if (m_velocity.x > 1.0f ||
            m_velocity.x < -1.0f)
        {
            // Sound.
            if (m_velocity.x > 0.0f)
            {
                if (audio.clip != SpongeSounds[0])
                {
                    audio.clip = SpongeSounds[0];
                }
            }
            else
            {
                if (audio.clip != SpongeSounds[1])
                {
                    audio.clip = SpongeSounds[1];
                }
            }
            if (!audio.isPlaying)
            {
                audio.Play();
            }

            // Cleaning.
            m_removeVomitCooldown -= Time.deltaTime;
            
            // The timer only counts down during fast movement and is not refilled when scrubbing
            // stops, so scrubbing time adds up across pauses. Since m_currentSprite starts at 0,
            // Sprites[1] and Sprites[2] are shown before the scene loads.
            if (m_removeVomitCooldown <= 0.0f)
            {
                m_removeVomitCooldown = 2.0f;

                m_currentSprite += 1;
                if (m_currentSprite > 2)
                {
                    Application.LoadLevel("Bar");
                }
                else
                {
                    GameOver.sprite = Sprites[m_currentSprite];
                }
            }            
        }
    }
}
