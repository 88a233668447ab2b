using UnityEngine;

/// <summary>
/// Data holder for a grabbable ingredient, read by TimCroutte when it is picked up and used.
/// </summary>
public class Object : MonoBehaviour {
	public enum Type
	{
		Booze,
		Juice,
		Goodies
	}
	
	public Type ObjectType = Type.Booze; // The type of ingredient
	public ParticleSystem ParticleSystem; // A sexy effect when using it
	/// <summary>
	/// TimCroutte reads UsingAnimation on release but sets the usebottle names directly.
	/// </summary>
	public string UseAnimation = "usebottle";
	public string UsingAnimation = "usingbottle";
	
	public string LayerInDrink = "none";
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
