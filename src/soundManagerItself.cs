/*
 * Disables this object's AudioSource at startup when the stored "sound" preference is 0.
 */
using UnityEngine;

public class soundManagerItself : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
        if (PlayerPrefs.GetInt("sound", 1) == 0)
        {
            GetComponent<AudioSource>().enabled = false;

        }
	}
	
}
