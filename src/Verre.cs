/*
 * Tracks what goes into the glass: timed pours of liquid and garnishes that touch it. Each
 * finished ingredient is reported through SetIngredient, then NextStep(true), then ResetScore.
 * During the ChooseClient and ServeClient steps the glass hides itself and its children; in other
 * steps it bobs up and down.
 */
using UnityEngine;

public class Verre : MonoBehaviour
{
    public GameObject Drink;
    public GameObject Pickle;
    public GameObject Glacon;
    public GameObject Olive;
    public GameObject Parasol;
    public GameObject Slice;
    public GameObject Sucre;
    
    /// <summary>
    /// Seconds of pouring counted toward MaxBooze and MaxJuice. Finishing any ingredient clears
    /// both.
    /// </summary>
    private float m_booze;
    private float m_juice;

    public float MaxBooze = 0.25f;
    public float MaxJuice = 0.25f;
    
    public int MaxGoodies = 1;
    
    private Vector3 m_velocity = Vector3.zero;
    public float SmoothTime = 0.3f;

    void Start()
    {
        Reset();
    }

    void Update()
    {
        if (GameState.Instance.Step == GameState.State.ChooseClient ||
                GameState.Instance.Step == GameState.State.ServeClient)
        {
            // Testing the root renderer makes the hiding run once: after the first pass it is
            // disabled and later frames skip the loop. Only children and grandchildren are hidden,
            // and each one needs a renderer.
            if (renderer.enabled)
            {
                renderer.enabled = false;
                
                // Disable ALL sub stuff.
                for (int i = 0; i < transform.childCount; ++i)
                {
                    Transform childTransform = transform.GetChild(i);
                    childTransform.renderer.enabled = false;
                    
                    for (int j = 0; j < childTransform.childCount; ++j)
                    {
                        Transform subTransform = childTransform.GetChild(j);
                        subTransform.renderer.enabled = false;
                    }
                }
            }
        }
        else
        {
            // The sine offset is added to the current position every frame, not to a fixed base,
            // so each step is between -0.02 and 0.02 units.
            float newWave = Mathf.Sin(Time.time * 12.0f) / 50.0f;
            
            Vector3 pos = transform.position;
            pos.y += newWave;
            transform.position = pos;
        }
    }

    private void ResetScore()
    {
        m_booze = 0.0f;
        m_juice = 0.0f;
    }

    private void Reset()
    {
        ResetScore();
        
        Pickle.renderer.enabled = false;
        Glacon.renderer.enabled = false;
        Olive.renderer.enabled = false;
        Parasol.renderer.enabled = false;
        Slice.renderer.enabled = false;
        Sucre.renderer.enabled = false;
    }
    
    /// <summary>
    /// Each call adds the frame's deltaTime, so the totals count seconds of pouring. With MaxBooze
    /// at 0.25 and 60 frames per second, about 15 calls finish the booze. Every type other than
    /// Booze counts as juice, and obj.name is reported as the ingredient.
    /// </summary>
    public void AddLiquid(Object.Type type, GameObject obj)
    {
        if (type == Object.Type.Booze)
        {
            if (m_booze < MaxBooze)
            {
                m_booze += Time.deltaTime;
                    
                if (m_booze >= MaxBooze)
                {
                    GameState.Instance.SetIngredient(obj.name);
                    GameState.Instance.NextStep(true);
                   
                    ResetScore();
                }
            }
        }
        else
        {
            if (m_juice < MaxJuice)
            {
                m_juice += Time.deltaTime;
                
                if (m_juice >= MaxJuice)
                {
                    GameState.Instance.SetIngredient(obj.name);
                    GameState.Instance.NextStep(true);
                    
                    ResetScore();
                }
            }
        }
    }
    
    public void OnTriggerEnter(Collider other)
    {
        Object bonus = other.GetComponent<Object>();
        
        // Only objects typed Goodies are used up. A name the switch does not match is still
        // reported as an ingredient, but no garnish is shown.
        if (bonus != null && bonus.ObjectType == Object.Type.Goodies)
        {
            bonus.gameObject.SetActive(false);
                
            switch (bonus.name)
            {
                case "pickle":
                    Pickle.renderer.enabled = true;
                    break;
                case "glacon":
                    Glacon.renderer.enabled = true;
                    break;
                case "olive":
                    Olive.renderer.enabled = true;
                    break;
                case "parasol":
                    Parasol.renderer.enabled = true;
                    break;
                case "slice":
                    Slice.renderer.enabled = true;
                    break;
                case "sucre_morceau":
                    Sucre.renderer.enabled = true;
                    break;
                default:
                    break;
            }

            GameState.Instance.SetIngredient(bonus.name);
            GameState.Instance.NextStep(true);
                    
            ResetScore();
        }
    }
}
