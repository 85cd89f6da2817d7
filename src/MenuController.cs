/*
 * Listens for EasyButton presses and, for the button named "pause", sends pauseIt to this
 * GameObject, which reaches any component on it that has that method.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    bool pressed;

    void Start()
    {
        pressed = false;  

    }

    void OnEnable()
    {
        EasyButton.On_ButtonPress += On_ButtonPress;
        EasyButton.On_ButtonUp += On_ButtonUp;
    }
    /// <summary>
    /// The events are static, so handlers are removed on both disable and destroy to stop calls
    /// into an inactive or destroyed object; removing a handler that is absent does nothing.
    /// </summary>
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

    void On_ButtonPress(string buttonName)
    {
        if (buttonName == "pause" && pressed == false)
        {
            transform.SendMessage("pauseIt");


        }
    }
    void On_ButtonUp(string buttonName)
    {

    }

 

}
