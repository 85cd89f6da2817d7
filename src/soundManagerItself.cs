using UnityEngine;

public class soundManagerItself : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
        // A missing "sound" key reads as 0, which leaves this source disabled.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            GetComponent<AudioSource>().enabled = false;

        }
	}
	
}
