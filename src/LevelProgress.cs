/*
 * Shows a loading bar in the bottom-left corner while a scene loads asynchronously, and swaps from
 * the menu camera to the loading camera once loading begins. load starts loading the scene at
 * build index 1 and sets async and show, which OnGUI polls on each GUI pass.
 */
using UnityEngine;
using System.Collections;

public class LevelProgress : MonoBehaviour
{

    public Texture2D emptyProgressBar;
    public Texture2D fullProgressBar;

    
    
    
    
    public GameObject MenuCamera;
    public GameObject LoadingCamera;

  
    

    bool show;

    void Start()
    {
        show = false;
       
        MenuCamera.SetActive(true);
        LoadingCamera.SetActive(false);
    }


    void OnGUI()
    {
        if (async != null)
        {

            GUI.DrawTexture(new Rect(0, Screen.height - 30, 300, 30), emptyProgressBar);
            // The fill width scales with progress: at 0.5 the bar is 150 of 300 pixels wide and
            // the label reads 50%.
            GUI.DrawTexture(new Rect(0, Screen.height - 30, 300 * async.progress, 30), fullProgressBar);
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            GUI.Label(new Rect(0, Screen.height - 30, 100, 30), string.Format("{0:N0}%", async.progress * 100));

         
        }
        if (show)
        {
            LoadingCamera.SetActive(true);
            MenuCamera.SetActive(false);
            
        }
    }
    AsyncOperation async;

 

    IEnumerator load()
    {
        show = true;
        async = Application.LoadLevelAsync(1);
        print(async.progress);
        Debug.Log("Loading complete");


        yield return async;
    }
}
