/*
 * Drives an on/off sound toggle. Presses on EasyButtons named "on" and "off" switch this object's
 * AudioSource and write the shared "sound" preference (1 for on, 0 for off). The matching
 * button-up swaps which toggle graphic is shown. The sound manager scripts read this preference at
 * startup.
 */
using UnityEngine;

public class sounds: MonoBehaviour {

    AudioSource audioSource;
    int sound;
    bool pressed;
    public GameObject on;
    public GameObject off;

  
    void Start() {
        audioSource = GetComponent<AudioSource>();
        audioSource.enabled = true;
        
        on.SetActive(true);
        off.SetActive(false);
        // Start always resets the preference to 1, so each load of this scene begins with sound on
        // whatever choice was stored before.
        PlayerPrefs.SetInt("sound", 1);
        
        

    }

    void OnEnable()
    {
        EasyButton.On_ButtonPress += On_ButtonPress;
        EasyButton.On_ButtonUp += On_ButtonUp;
    }
    void OnDisable()
    {
        EasyButton.On_ButtonPress -= On_ButtonPress;
        EasyButton.On_ButtonUp -= On_ButtonUp;
    }
    void OnDestroy()
    {
        EasyButton.On_ButtonPress -= On_ButtonPress;
        EasyButton.On_ButtonUp -= On_ButtonUp;
    }

    /// <summary>
    /// pressed stops a second press from being handled until a button-up clears it. Pressing "on"
    /// turns sound off, and pressing "off" turns it on.
    /// </summary>
    void On_ButtonPress(string buttonName)
    {
        if (buttonName == "on" && pressed == false)
        {
            PlayerPrefs.SetInt("sound", 0); 
            print("off : " + PlayerPrefs.GetInt("sound"));
            audioSource.enabled = false;
            pressed = true;
            


        }
        if (buttonName == "off" && pressed == false)
        {
            audioSource.enabled = true;
            PlayerPrefs.SetInt("sound", 1); 
            print("on : " + PlayerPrefs.GetInt("sound"));
            pressed = true;

        }
    }
    void On_ButtonUp(string buttonName)
    {
        if (buttonName == "on")
        {
            pressed = false;
            on.SetActive(false);
            off.SetActive(true);

        }
        if (buttonName == "off")
        {
            pressed = false;
            on.SetActive(true);
            off.SetActive(false);
        }
    }
    
}
