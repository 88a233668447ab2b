/*
 * Rewrites a debug text every frame with the current step, the target cocktail, the tip total and
 * the three chosen ingredients, all read from GameState.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuDebug : MonoBehaviour {
	public GameState GameState;
	public Text DebugText;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		DebugText.text = GameState.Instance.Step.ToString() + " Cocktail: " + GameState.Instance.Booze + " " + GameState.Instance.Juice + " "+ GameState.Instance.Goodies + " Tips: " + GameState.Instance.Tips;
		// Appended right after the tip number with no separator.
		DebugText.text += GameState.Instance.Cocktails[0] + " " + GameState.Instance.Cocktails[1] + " " + GameState.Instance.Cocktails[2];
	}
}
