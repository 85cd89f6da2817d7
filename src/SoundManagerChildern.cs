using UnityEngine;

public class SoundManagerChildern : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // A missing "sound" key also reads as 0, so child listeners are disabled until 1 is saved.
        if(PlayerPrefs.GetInt("sound") == 0)
        {
            Component[] listeners = GetComponentsInChildren<AudioListener>();

            foreach (Component l in listeners)
            {
                AudioListener A = (AudioListener)l;
                A.enabled = false;
            }
        }
	}
      
}
