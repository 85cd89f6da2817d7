using UnityEngine;

public class HUDCOLOR : MonoBehaviour {
	// Use this for initialization
	void Start () {
	// Set once at start and never reapplied.
	guiText.material.color=Color.blue;
	}
}
