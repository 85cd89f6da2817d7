using UnityEngine;

public class SoundManagerChildern : MonoBehaviour {

	// Use this for initialization
	void Start () {

        if(PlayerPrefs.GetInt("sound", 1) == 0)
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
