/*
 * Drives one client from arrival to departure. Arrive places it on a side and starts the arrival
 * animation, Arrived starts the patience countdown, and Update advances that countdown, tints the
 * head by how near the client is to leaving, and calls RageQuit when time runs out. Left ends a
 * visit without rage. Quit reports the outcome to GameState and flags the object, which Update
 * then destroys. A static counter shared by all clients shortens the patience of clients started
 * after each Quit.
 */
using UnityEngine;
using System;

[RequireComponent (typeof(Animator))]
public class Client : MonoBehaviour
{
    public GameObject Head;
    public ChooseClient ChooseClient;

    float m_currentRageQuitTimer = 0;
    Animator m_animator;
    bool m_waiting;
    /// <summary>
    /// Slot index stored by Arrived; it selects the ragequit_ trigger and is passed back to
    /// GameState on Quit.
    /// </summary>
    int m_index;
    bool m_haveRageQuit;
    bool m_deleteMe;
    bool m_visible;
    bool m_selected;
    float m_redSaturation;

    public float RageQuitTimer = 10F;
    /// <summary>
    /// Each Quit adds 5 to this shared value, and each client subtracts the total once in Start, so
    /// after two quits a new client starts with 10 - 10 = 0 seconds of patience.
    /// </summary>
    public static float RageQuitTimerDecrease;
    /// <summary>
    /// Counts down in Update; after 2 seconds m_visible turns on.
    /// </summary>
    float m_visibleCooldown = 2f;

    public Boolean HaveRageQuit
    {
        get { return m_haveRageQuit; }
    }

    public bool Selected
    {
        get
        {
            return this.m_selected;
        }
        // Only setting Selected to true plays the order display and voice; setting it to false
        // does neither.
        set
        {
            this.m_selected = value;
            if (this.m_selected)
            {
                this.ChooseClient.PlayAnimation();
            }
        }
    }
    // Use this for initialization
    void Start()
    {
        RageQuitTimer -= RageQuitTimerDecrease;
        DontDestroyOnLoad(this);
        m_animator = GetComponent<Animator>();
		((SpriteRenderer)renderer).color = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));
    }

    public void Awake()
    {
        // Awake runs as soon as the object is created, so fetching the Animator here lets Arrive
        // use m_animator before Start has run.
        m_animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Seconds of patience left; it can go below zero on the frame where the limit is passed.
    /// </summary>
    public float WaitingTime
    {
        get { return RageQuitTimer - m_currentRageQuitTimer; }
    }

    // Update is called once per frame
    void Update()
    {
        // Patience runs only while the client is waiting and has not rage-quit, and it pauses
        // during the ServeClient step.
        if (m_waiting && !m_haveRageQuit && GameState.Instance.Step != GameState.State.ServeClient)
        {
            m_currentRageQuitTimer += Time.deltaTime;
            if (m_currentRageQuitTimer >= RageQuitTimer)
            {
                //Appel auto RageQuit;
                RageQuit();
            }
            // Ratio of elapsed to total patience, for example 5 of 10 seconds gives 0.5. It can
            // reach or pass 1 on the rage-quit frame; a client with no patience at all is fully red.
            m_redSaturation = RageQuitTimer > 0 ? m_currentRageQuitTimer / RageQuitTimer : 1;
            Head.renderer.material.SetFloat("_Nervous", m_redSaturation);
            if (m_selected)
            {
                GameState.Instance.UpdateTimeFace(m_redSaturation);
            }                
        }

        // Applied every frame, so after Left resets the value to 0 the head loses its red tint
        // even though the block above no longer runs.
        Head.renderer.material.SetFloat("_Nervous", m_redSaturation);

        // The client and its children, except the one named ClientChoose, are shown only during
        // the ChooseClient and ServeClient steps; grandchildren follow too, two levels deep.
        renderer.enabled = GameState.Instance.Step == GameState.State.ChooseClient || GameState.Instance.Step == GameState.State.ServeClient;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            if (child.name != "ClientChoose")
            {
                child.renderer.enabled = renderer.enabled;
                for (int j = 0; j < child.childCount; j++)
                {
                    Transform childchild = child.transform.GetChild(j);
                    childchild.renderer.enabled = renderer.enabled;
                }
            }

        }

        if (!m_visible)
        {
            m_visibleCooldown -= Time.deltaTime;
            if (m_visibleCooldown <= 0f)
            {
                m_visible = true;
            }
        }
        else
        {
            renderer.enabled = GameState.Instance.Step == GameState.State.ChooseClient || GameState.Instance.Step == GameState.State.ServeClient;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);

                if (child.name != "ClientChoose")
                {
                    child.renderer.enabled = renderer.enabled;
                    for (int j = 0; j < child.childCount; j++)
                    {
                        Transform childchild = child.transform.GetChild(j);
                        childchild.renderer.enabled = renderer.enabled;
                    }
                }

            }
        }

        // Set by Quit; the object is destroyed at the end of this Update.
        if (m_deleteMe)
        {
            Destroy(gameObject);
        }
    }

    public void Arrive(int index)
    {
        Debug.Log(" Spawn " + index);
        Vector3 pos = transform.position;
        // Slot 0 enters from the left at x = -8; any other index starts on the right at x = 8.
        if (index == 0)
        {
            pos.x = -8;
        }
        else
        {
            pos.x = 8;
        }
        transform.position = pos;

        m_animator.SetBool("arrive_" + index, true);
    }

    public bool Wait
    {
        set { m_waiting = value; }
    }

    /// <summary>
    /// Clears the arrival flag and starts the patience countdown; until this is called, Update
    /// counts no time.
    /// </summary>
    public void Arrived(int index)
    {
        m_index = index;
        m_waiting = true;
        m_animator.SetBool("arrive_" + index, false);
    }

    /// <summary>
    /// A calm exit: patience stops and the tint resets, but m_haveRageQuit stays false, so a later
    /// Quit reports it as no rage quit.
    /// </summary>
    public void Left()
    {
        collider.enabled = false;
        m_waiting = false;
        m_redSaturation = 0;
        m_animator.SetTrigger("ragequit_" + m_index);
    }

    public void Quit()
    {
        // Every departure, calm or not, shortens patience for clients whose Start runs afterwards.
        RageQuitTimerDecrease += 5;
        GameState.Instance.ClientQuit(m_haveRageQuit, m_index);
        m_deleteMe = true;
    }

    public void RageQuit()
    {
        // Setting m_haveRageQuit stops the countdown in Update and is the value Quit passes to
        // GameState.
        collider.enabled = false;

        m_haveRageQuit = true;

        m_animator.SetTrigger("ragequit_" + m_index);	
    }
}
