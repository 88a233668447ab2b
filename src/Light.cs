using UnityEngine;

public class Light : MonoBehaviour {
	Quaternion TargetRotation = Quaternion.identity;
	// Use this for initialization
	void Start () {
		// Tilts up to 26 degrees either way around the view axis.
		TargetRotation = Quaternion.AngleAxis(Random.Range(-26f, 26f), Vector3.forward);
	}
	
	// Update is called once per frame
	void Update () {
		// Moves 5 percent of the remaining angle per frame, so frame rate sets the speed.
		transform.rotation = Quaternion.Lerp(transform.rotation, TargetRotation, 0.05f);
		
		// Quaternion equality has a tolerance, so the approach does end and a new target is
		// picked.
		if(transform.rotation == TargetRotation) {
			TargetRotation = Quaternion.AngleAxis(Random.Range(-26f, 26f), Vector3.forward);
		}
	}
}
