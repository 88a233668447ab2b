/*
 * Runs the bar's round loop as a single object that survives scene loads, cycling through
 * ChooseClient, Booze, Juice, Goodies and ServeClient and loading the BarService or BarTable scene
 * as the round moves on. Other scripts reach it through Instance: GenerateCocktail records the
 * picked client and target cocktail, SetIngredient stores the player's choice for the current
 * ingredient step, and ClientQuit removes a client and may cost a life. Update keeps two client
 * slots filled while choosing, waits before leaving for the table, and in ServeClient shows the
 * drink, pays tips and returns to ChooseClient.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameState : MonoBehaviour {
	public static GameState Instance;
	/// <summary>
	/// NextStep advances by adding one to the integer value, so the declaration order is the round
	/// order, and each name is also fired as an animator trigger.
	/// </summary>
	public enum State {
		ChooseClient,
		Booze,
		Juice,
		Goodies,
		ServeClient
	}
	
	[HideInInspector]
	public int Tips = 0;
	
	public AudioClip MusicBar;
	public AudioClip MusicBarFast;
	
	public AudioClip Ambiance;

	public GameObject[] Prefabs;

	public GameObject Drink;
	public float CooldownDrink = 5;
	
	public GameObject[] Fails;
	
	public int Life = 4;
	
	public Text TipsText;
	
	public AudioClip[] LooseLife;
	
	public AudioClip[] StepSound;
	
	public AudioClip[] WinSound;
	
	public Image TimeFace;
	
	// Field hidden but visible from other classes
	[HideInInspector]
	public string Booze = string.Empty;
	[HideInInspector]
	public string Juice = string.Empty;
	[HideInInspector]
	public string Goodies = string.Empty;
	
	[HideInInspector]
	public string[] Cocktails = new string[3];

	[HideInInspector]
	public GameObject ClientSelected;
	
	private bool m_nextLevel = false;
	private float m_nextLevelCooldown = 3;
	
	private bool m_drinkSpawned;
	
	private float m_currentCooldownDrink;
	
	private int m_tipsToAdd;
	
	private Animator m_animator;
	
	private AudioSource m_goodiesWinSource;
	
	/// <summary>
	/// Start replaces this array, so the object needs at least three AudioSource components: 0
	/// plays music, 1 ambiance and 2 life-loss clips.
	/// </summary>
	private AudioSource[] AudioSources = new AudioSource[3];
	
	private GameObject[] Clients;
	
	// Le State
	private State m_currentState = State.ChooseClient;

	public State Step { get { return m_currentState; }}
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
		Instance = this;
		
		m_currentState = State.ChooseClient;
		
		Application.LoadLevel("BarService");
		
		Clients = new GameObject[2];
		m_animator = GetComponent<Animator>();
		
		AudioSources = GetComponents<AudioSource>();
		
		AudioSources[0].clip = MusicBar;
		AudioSources[0].Play();
		
		AudioSources[1].clip = Ambiance;
		AudioSources[1].Play();
		
		// Added after GetComponents ran, so it is not part of AudioSources.
		m_goodiesWinSource = gameObject.AddComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		// On fait spawn deux clients si on a pas de clients
		if(m_currentState == State.ChooseClient) {
			// At most one client is spawned per frame, so both empty slots fill over two frames.
			if(Clients[0] == null) {
				AddClient(0);
			} else if(Clients[1] == null) {
				AddClient(1);
			}
			
			// Attendre que le client exit l'écran
			if(m_nextLevel) {
				// GenerateCocktail sets m_nextLevel, so the scene changes three seconds after a
				// client is picked.
				m_nextLevelCooldown -= Time.deltaTime;
				if(m_nextLevelCooldown <= 0) {
					NextStep();
					Application.LoadLevel("BarTable");
					
					m_nextLevel = false;
					m_nextLevelCooldown = 3;
				}
			}
			
			if(ClientSelected != null) {
				var client = ClientSelected.GetComponent<Client>();
				// A rage quit by the picked client cancels the pending move to the table and
				// resets the three-second wait.
				if(client.HaveRageQuit) {
					m_nextLevel = false;
					m_nextLevelCooldown = 3;
				}
			}
		} else if(m_currentState == State.ServeClient) {
			// Runs once per serve: it resets the timer and shows each Drink child whose name
			// equals one of the chosen ingredients, counting every match for the tip.
			if(!m_drinkSpawned) {
				m_currentCooldownDrink = 0;
				m_drinkSpawned = true;
				Drink.renderer.enabled = true;
				
				foreach(Transform child in Drink.transform) {
					for(int i=0; i < Cocktails.Length; i++) {
						if(child.name == Cocktails[i]) {
							child.renderer.enabled = true;
							m_tipsToAdd++;
						}
					}
				}
			}
			
			m_currentCooldownDrink += Time.deltaTime;
			
			if(m_currentCooldownDrink >= CooldownDrink) {
				m_drinkSpawned = false;
				
				Client client = null;
				if(ClientSelected != null) {
					 client = ClientSelected.GetComponent<Client>();
				}
				
				if(client != null) {
					// The count scales with the client's WaitingTime and is truncated, e.g. 2
					// matches times 1.4 gives 2; the count stays pending if no client is found.
					Tips += (int)(m_tipsToAdd * client.WaitingTime);
					m_tipsToAdd = 0;
				}
				
				Drink.renderer.enabled = false;
				
				foreach(Transform child in Drink.transform) {
					for(int i=0; i < Cocktails.Length; i++) {
						if(child.name == Cocktails[i]) {
							child.renderer.enabled = false;
						}
					}
				}
				
				if(client != null) {
					client.Left();
				}
				
				// From ServeClient this wraps to ChooseClient; load is false because the
				// BarService scene is already showing.
				NextStep(false);
			}
		}
		
		TipsText.text = Tips.ToString() + "$";
	}
	
	private void AddClient(int index) {
		var client = (GameObject)Instantiate(Prefabs[Random.Range(0, Prefabs.Length)]);
		
		var comp  = client.GetComponent<Client>();
		comp.Arrive(index);
		
		Clients[index] = client;
	}
	
	public void NextStep(bool load = true) {
		m_nextLevel = false;
		m_currentState = (State)((int)m_currentState + 1);
		
		// After ServeClient the state wraps to ChooseClient.
		if(m_currentState > State.ServeClient)
		{
			m_currentState = State.ChooseClient;
		}
		
		// Only entering Booze loads the table; Juice and Goodies stay in that scene.
		if(m_currentState == State.Booze) {
			Application.LoadLevel("BarTable");
		}
		else if(m_currentState == State.ChooseClient || m_currentState == State.ServeClient) {
			if(load) {
				Application.LoadLevel("BarService");
			}
		}

		if(m_currentState == State.ServeClient) {
			// Entering ServeClient needs ClientSelected to be set, since its Client component is
			// read here.
			var comp = ClientSelected.GetComponent<Client>();
			comp.Wait = false;

			UpdateTimeFace(0);
		}

		m_animator.SetTrigger(m_currentState.ToString());
	}
	
	/// <summary>
	/// The three choices start empty, and random targets are drawn from fixed name lists.
	/// </summary>
	public void GenerateCocktail(GameObject clientSelected) {
		ClientSelected = clientSelected;
		Cocktails[0] = string.Empty;
		Cocktails[1] = string.Empty;
		Cocktails[2] = string.Empty;

		var booze = new string[]{"Booze1", "Booze2", "Booze3"};
		Booze = booze[Random.Range(0, booze.Length)];
		
		var juice = new string[]{"hot_juice", "caca_juice", "orange_juice", "je_juice"};
		Juice =  juice[Random.Range(0, juice.Length)];
		
		var goodies = new string[]{"pickle", "glacon", "olive", "parasol", "slice", "sucre_morceau"};
		Goodies = goodies[Random.Range(0, goodies.Length)];
		
		m_nextLevel = true;
	}
	
	/// <summary>
	/// Each ingredient step writes its own slot (0 booze, 1 juice, 2 goodies); calls in other
	/// states are ignored.
	/// </summary>
	public void SetIngredient(string ingredient) {
		switch(m_currentState) {
		case State.Booze:
			Cocktails[0] = ingredient;
			AudioSource.PlayClipAtPoint(WinSound[0], Vector3.zero);
			break;
			
		case State.Juice:
			Cocktails[1] = ingredient;
			AudioSource.PlayClipAtPoint(WinSound[1], Vector3.zero);
			break;
			
		case State.Goodies:
			Cocktails[2] = ingredient;
			m_goodiesWinSource.clip = WinSound[2];
			m_goodiesWinSource.Play();
			break;
		};
	}
	
	public void ClientQuit(bool rageQuit, int index) {
		Clients[index] = null;
		
		if(rageQuit) {
			AudioSources[2].clip = LooseLife[Random.Range(0, LooseLife.Length)];
			AudioSources[2].Play();
			
			// Each lost life reveals the next Fails object, counting down from the end of the
			// array.
			Life--;
			Fails[Life].renderer.enabled = true;
			
			if(Life == 1) {
				AudioSources[0].clip = MusicBarFast;
				AudioSources[0].Play();
			} else if(Life == 0) {
				// On the last life the GameOver scene is loaded, and remaining clients and this
				// object are destroyed.
				Client.RageQuitTimerDecrease = 0;
				
				Application.LoadLevel("GameOver");
				
				foreach(GameObject client in Clients) {
					if(client != null) {
						Destroy(client);
					}
				}
				
				Destroy(gameObject);
			}
			
			// A rage quit mid-cocktail forces ServeClient so NextStep wraps to ChooseClient and
			// reloads BarService, abandoning the drink.
			if(Life > 0 && m_currentState != State.ServeClient && m_currentState != State.ChooseClient) {
				m_currentState = State.ServeClient;
				NextStep();
			}
		}
	}
	
	public void PlayStepSound(int index) {
		AudioSource.PlayClipAtPoint(StepSound[Random.Range(0, StepSound.Length)], Vector3.zero);
	}

	public void UpdateTimeFace(float value) {
		// NextStep resets this shader value to 0 when serving begins.
		TimeFace.material.SetFloat("_Nervous", value);
	}
}
