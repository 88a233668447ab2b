/*
 * Plays random background chatter on an AudioSource added in Start. Each new clip waits until the
 * previous one has finished, plus a random gap.
 */
using UnityEngine;

public class WallaManager : MonoBehaviour
{
	public AudioClip[] Wallas;

    public float MinNextWallaCooldown = 5.0f;
    public float MaxNextWallaCooldown = 10.0f;

    private AudioSource m_audioSource;
    
    private float m_currentNextWallaCooldown;
    private float m_nextWallaCooldown;

    private AudioClip[] m_lastPlayedVoice = new AudioClip[2];

    void Start()
    {
        m_audioSource = gameObject.AddComponent<AudioSource>();
        m_audioSource.loop = false;
        m_audioSource.volume = 0.4f;
        m_nextWallaCooldown = Random.Range(MinNextWallaCooldown, MaxNextWallaCooldown);
    }

    void Update()
    {
        m_currentNextWallaCooldown += Time.deltaTime;

        if (m_currentNextWallaCooldown >= m_nextWallaCooldown)
        {
            m_currentNextWallaCooldown = 0.0f;

            // Random.Range on ints leaves out the max, so newMax is always 1 and only slot 0 of
            // m_lastPlayedVoice is used.
            for (int i = 0, newMax = Random.Range(1, 2); i < newMax; ++i)
            {
                int newIndex = Random.Range(0, Wallas.Length);
                AudioClip newAudio = Wallas[newIndex];
                // If the chosen clip matches the current or last one, the next index is used
                // instead, wrapping to 0. With only one clip, it repeats.
                if (m_audioSource.clip == newAudio || m_lastPlayedVoice[i] == newAudio)
                {
                    newIndex++;
                    if (newIndex >= Wallas.Length)
                    {
                        newIndex = 0;
                    }
                }
                
                m_audioSource.clip = Wallas[newIndex];
                m_audioSource.pan = Random.Range(-1.0f, 1.0f);
                m_audioSource.Play();
                m_lastPlayedVoice[i] = m_audioSource.clip;
            }

            // The wait is counted from the start of this clip. A 3-second clip plus a random 7
            // gives 10 seconds, which leaves 7 seconds of silence.
            m_nextWallaCooldown = m_audioSource.clip.length + Random.Range(MinNextWallaCooldown, MaxNextWallaCooldown); 
        }
    }
}
