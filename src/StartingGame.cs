/*
 * Waits three seconds after startup, then loads the scene at build index 1.
 */
using UnityEngine;
using System.Collections;

public class StartingGame : MonoBehaviour {
	
	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(3.0f);
		Application.LoadLevel(1);
	}	
}
