/*
 * Switches the scene between play, pause, win and game-over states by turning the HUD, the menu
 * camera, the weapon camera and the menu panels on or off. Pause and resume also set
 * Time.timeScale. A loss waits three seconds before game_Over hides the dead player, shows the
 * lose menu and runs the ad calls.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

    public GameObject MenuCam;
    public GameObject WeaponCam;
    public GameObject LooseMenu;
    public GameObject WinMenu;
    public GameObject PauseMenu;
    public GameObject Gui;
    GameObject Player;
    bool paused;
    bool gameover;
    bool levelEnd;
    bool start = true;


    void Start()
    {
        Gui.SetActive(true);
        MenuCam.SetActive(false);
        LooseMenu.SetActive(false);
        PauseMenu.SetActive(false);
        WinMenu.SetActive(false);
    }
    public void win()
    {
        Gui.SetActive(false);
        MenuCam.SetActive(true);
        LooseMenu.SetActive(false);
        PauseMenu.SetActive(false);
        WinMenu.SetActive(true);
    }

    public void loose()
    {
        // The dead player's clone is looked up now and kept in Player so that game_Over can hide
        // it after the delay.
        Player = GameObject.Find("DeadPlayer(Clone)");
        // Invoke calls the method by its name, so renaming game_Over breaks this without a compile
        // error.
        Invoke("game_Over", 3f);
        print("die");
   }

    public void game_Over()
    {
     
        print("its over");
        Gui.SetActive(false);
        Player.SetActive(false);
        MenuCam.SetActive(true);
        LooseMenu.SetActive(true);
        PauseMenu.SetActive(false);
        WinMenu.SetActive(false);
        StartApp.StartAppWrapper.init();
StartApp.StartAppWrapper.loadAd();
StartApp.StartAppWrapper.showAd();
StartApp.StartAppWrapper.loadAd();
      
     
        
    }

    public void pauseIt()
    {
        print("pause");
        Gui.SetActive(false);
        MenuCam.SetActive(true);
        WeaponCam.SetActive(false);
        LooseMenu.SetActive(false);
        PauseMenu.SetActive(true);
        WinMenu.SetActive(false);
        // A timeScale of 0 freezes physics and scaled timers, including Invoke delays, until
        // resumeIt sets it back to 1.
        Time.timeScale = 0;
    }

    public void resumeIt()
    {
        print("resume");

        Gui.SetActive(true);
        MenuCam.SetActive(false);
        WeaponCam.SetActive(true);
        LooseMenu.SetActive(false);
        PauseMenu.SetActive(false);
        WinMenu.SetActive(false);
        Time.timeScale = 1;
    }
}
