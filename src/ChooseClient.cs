/*
 * Shows a client's order and plays its voice. PlayAnimation fires the animator's display trigger
 * and plays a random voice clip. Each Display method reads one order field from GameState, turns
 * on a renderer and gives it the matching sprite.
 */
using UnityEngine;

public class ChooseClient : MonoBehaviour {

	public SpriteRenderer Ingredient1;
	public SpriteRenderer Ingredient2;
	public SpriteRenderer Ingredient3;

	public Sprite Booze1;
	public Sprite Booze2;
	public Sprite Booze3;

	public Sprite CacaJuice;
	public Sprite OrangeJuice;
	public Sprite JeJuice;
	public Sprite HotJuice;

	public Sprite Pickle;
	public Sprite Glacon;
	public Sprite Olive;
	public Sprite Parasol;
	public Sprite Slice;
	public Sprite SucreMorceau;

	public AudioClip[] Voices;

	Animator m_animator;
	
	bool m_animaionIsPlaying;

	// Use this for initialization
	void Start () {
		m_animator = GetComponent<Animator>();	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayAnimation() {
		m_animaionIsPlaying = true;
		m_animator.SetTrigger("display");
		// Random.Range with integers excludes the upper bound, so any index from 0 to
		// Voices.Length - 1 can be picked.
		audio.clip = Voices[Random.Range(0, Voices.Length)];
		audio.Play();
	}

	/// <summary>
	/// The renderer is enabled before the sprite is chosen, so a Booze value that matches no case
	/// leaves it showing whatever sprite it already had.
	/// </summary>
	public void DisplayIngredient1() {
		Ingredient1.enabled = true;
		switch(GameState.Instance.Booze) {
		case "Booze1":
			Ingredient1.sprite = Booze1;
			break;
		case "Booze2":
			Ingredient1.sprite = Booze2;
			break;
		case "Booze3":
			Ingredient1.sprite = Booze3;
			break;
		}
	}

	/// <summary>
	/// The juice slot works the same way; matching is exact on lowercase strings such as
	/// "orange_juice".
	/// </summary>
	public void DisplayIngredient2() {
		Ingredient2.enabled = true;
		switch(GameState.Instance.Juice) {
		case "caca_juice":
			Ingredient2.sprite = CacaJuice;
			break;
		case "orange_juice":
			Ingredient2.sprite = OrangeJuice;
			break;
		case "hot_juice":
			Ingredient2.sprite = HotJuice;
			break;
		case "je_juice":
			Ingredient2.sprite = JeJuice;
			break;
		}
	}

	/// <summary>
	/// The garnish slot chooses from six names, and as with the other slots an unknown name keeps
	/// the old sprite visible.
	/// </summary>
	public void DisplayIngredient3() {
		Ingredient3.enabled = true;
		switch(GameState.Instance.Goodies) {
		case "pickle":
			Ingredient3.sprite = Pickle;
			break;
		case "glacon":
			Ingredient3.sprite = Glacon;
			break;
		case "olive":
			Ingredient3.sprite = Olive;
			break;
		case "parasol":
			Ingredient3.sprite = Parasol;
			break;
		case "slice":
			Ingredient3.sprite = Slice;
			break;
		case "sucre_morceau":
			Ingredient3.sprite = SucreMorceau;
			break;
		}
	}
}
