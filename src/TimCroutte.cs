/*
 * Moves a mouse-driven hand whose behaviour depends on GameState's step. While serving it only
 * bobs up and down; while choosing it follows the mouse and a left click casts a ray from Index
 * onto GillesLayer to pick a client and start a cocktail through GenerateCocktail. In the
 * ingredient steps it follows the mouse over a narrower range, a left click grabs or drops an
 * object hit by a ray from Anchor, and holding the right button pours booze or juice into Drink.
 * The SmoothDamp velocity in m_velocity is shared by both follow modes.
 */
using UnityEngine;

public class TimCroutte : MonoBehaviour {
	public float SmoothTime = 0.3f;
	public GameObject Anchor;
	public GameObject Index;
	
	public Verre Drink;
	
	public LayerMask Layer = 0;
	public LayerMask GillesLayer = 0;
	
	public AudioClip LiquorLoop;
	
	// Le velocity de la souris lors d'un mouvement
	Vector3 m_velocity = Vector3.zero;
	
	// Le gameobject courant
	private GameObject m_currentObject;
	
	// L'animator
	private Animator m_animator;
	
	// Is client selected ?
	private bool m_clientSelected = false;
	
	// Selecteded client
	private Client m_selectedClient;
	
	// Use this for initialization
	void Start () {		
		// The hand replaces the system cursor.
		Screen.showCursor = false;
		
		m_animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		if(GameState.Instance.Step == GameState.State.ServeClient) {
			// The sine offset is added to the current position each frame, so the hand drifts up
			// and down by at most 0.02 per frame.
			var offset = Mathf.Sin(Time.time * 12) / 50;
			var position = transform.position;
			position.y += offset; 
			transform.position = position;
		}
		else if(GameState.Instance.Step == GameState.State.ChooseClient)
		{
			var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			var targetPos = Vector3.SmoothDamp(transform.position, mousePos, ref m_velocity, SmoothTime);
			
			var pos = transform.position;
			// Below y 0 the hand is pushed back in depth in proportion to its current height, e.g.
			// y -3.57 gives z -18; above it z stays at -3.
			if(pos.y < 0)
			{
				targetPos.z = -3 + transform.position.y / 3.57f * 15;
			} else {
				targetPos.z = -3;
			}
			
			if(targetPos.x < -6.5f) {
				targetPos.x = -6.5f;
			} else if(targetPos.x > 6.5f) {
				targetPos.x = 6.5f;
			}
			
			if(targetPos.y > 2.16f) {
				targetPos.y = 2.16f;
			} else if(targetPos.y < -3.5f) {
				targetPos.y = -3.5f;
			} 
			
			transform.position = targetPos;
			
			// Take output from pick glok
			if(Input.GetMouseButtonDown(0) && !m_clientSelected) {
				// The animation fires on every click while no client is held, even when the ray
				// misses.
				m_animator.SetTrigger("choose");
				RaycastHit hitInfo;
				if(Physics.Raycast(Index.transform.position, Vector3.forward, out hitInfo, 100, GillesLayer)) {
					var client = hitInfo.collider.GetComponent<Client>();
					// A client that has already rage quit cannot be picked.
					if(client != null && !client.HaveRageQuit) {
						GameState.Instance.GenerateCocktail(client.gameObject);
						m_selectedClient = client;
						m_clientSelected = true;
						m_selectedClient.Selected = true;
					}
				}
			}
			
			// In this class the selection is only cleared once the picked client rage quits, which
			// lets clicks pick again.
			if(m_clientSelected && m_selectedClient.HaveRageQuit) {
				m_clientSelected = false;
				m_selectedClient.Selected = false;
				m_selectedClient = null;
			}
		}
		else {
			var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			var targetPos = Vector3.SmoothDamp(transform.position, mousePos, ref m_velocity, SmoothTime);
			
			var pos = transform.position;
			if(pos.y < 0)
			{
				targetPos.z = -3 + transform.position.y / 3.57f * 15;
			} else {
				targetPos.z = -3;
			}
			
			// The same follow logic as when choosing, but x cannot go below -3.96 instead of -6.5.
			if(targetPos.x < -3.96f) {
				targetPos.x = -3.96f;
			} else if(targetPos.x > 6.5f) {
				targetPos.x = 6.5f;
			}
			
			if(targetPos.y > 2.16f) {
				targetPos.y = 2.16f;
			} else if(targetPos.y < -3.5f) {
				targetPos.y = -3.5f;
			} 
			
			transform.position = targetPos;
			
			// Take output from pick glok
			if(Input.GetMouseButtonDown(0)) {
				if(m_currentObject == null) {
					// fantastique !
					RaycastHit hitInfo;
					// The ray is 20 units long and only hits colliders on Layer.
					if(Physics.Raycast(Anchor.transform.position, Vector3.forward, out hitInfo, 20, Layer)) {
						m_currentObject = hitInfo.collider.gameObject;
						m_currentObject.transform.rotation = Anchor.transform.rotation;
						
						// Parenting to Anchor and making the body kinematic keeps the object in
						// the hand and out of physics until it is dropped.
						m_currentObject.transform.parent = Anchor.transform;
						m_currentObject.transform.localPosition = new Vector3(0, 0, 1);
						
						m_currentObject.collider.enabled = false;
						m_currentObject.rigidbody.isKinematic = true;
						
						// A grabbed object is expected to carry an Object component, since its
						// ParticleSystem is read here.
						var obj = m_currentObject.GetComponent<Object>();
						
						m_animator.SetBool("usingbottle", false);
						m_animator.SetBool("usebottle", true);
						
						if(obj.ParticleSystem != null) {
							obj.ParticleSystem.Stop();
						}
					} else  {
						m_animator.SetTrigger("tryusebottle");
					}
				} else {
					// A second left click drops the held object, stopping pouring effects and
					// sound and handing it back to physics.
					var obj = m_currentObject.GetComponent<Object>();
					
					m_animator.SetBool(obj.UsingAnimation, false);
					if(obj.ParticleSystem != null) {
						obj.ParticleSystem.Stop();
					}
					audio.Stop();
					
					m_currentObject.transform.parent = null;
					
					m_currentObject.collider.enabled = true;
					m_currentObject.rigidbody.isKinematic = false;
					
					m_currentObject = null;
					m_animator.SetBool("usebottle", false);
				}
			}
			else if(Input.GetMouseButtonDown(1) && m_currentObject != null) {
				var obj = m_currentObject.GetComponent<Object>();
				// Button down starts the pour animation and particles; the held branch below then
				// runs from later frames, since this chain runs one branch per frame.
				m_animator.SetBool("usingbottle", true);
				if(obj.ParticleSystem != null) {
					obj.ParticleSystem.Play();
				}
			} else if(Input.GetMouseButtonUp(1) && m_currentObject != null) {
				var obj = m_currentObject.GetComponent<Object>();
				m_animator.SetBool("usingbottle", false);
				if(obj.ParticleSystem != null) {
					obj.ParticleSystem.Stop();
				}
				
				if(audio.isPlaying) {
					audio.Stop();
				}
			} else if(Input.GetMouseButton(1) && m_currentObject != null){
				var obj = m_currentObject.GetComponent<Object>();
				// Goodies never pour, so no sound plays and nothing is added to Drink while
				// holding them.
				if(obj != null && (obj.ObjectType == Object.Type.Booze || obj.ObjectType == Object.Type.Juice)) {
					if(!audio.isPlaying) {
						audio.Play();
					}
					
					Drink.AddLiquid(obj.ObjectType, obj.gameObject);
				}
			}
			
			if(m_currentObject != null) {
				// Resize de l'objet si on est trop bas
				pos = transform.position;
				if(pos.y < 0) {
					var scale = m_currentObject.transform.localScale;
					// The held object grows as the hand drops below y 0: y -1.75 gives 0.875, y
					// -3.5 gives 1.0; at or above 0 the last scale is kept.
					scale.x = scale.y = 0.75f + (-transform.position.y/ 3.5f / 4);

					m_currentObject.transform.localScale = scale;
				}
			}
		}
	}
}
