/*
 * At startup, reads the shared "sound" preference, which defaults to 1 (on). When it is 0,
 * disables the AudioListeners on this object and its children.
 */
using UnityEngine;

public class SoundManagerChildern : MonoBehaviour {

	// Use this for initialization
	void Start () {

        if(PlayerPrefs.GetInt("sound", 1) == 0)
        {
            AudioListener[] listeners = GetComponentsInChildren<AudioListener>();

            foreach (AudioListener listener in listeners)
            {
                listener.enabled = false;
            }
        }
	}
      
}
