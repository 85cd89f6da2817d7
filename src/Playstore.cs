/*
 * Opens a fixed store page through Application.OpenURL when GoPlaystore runs.
 */
using UnityEngine;

public class Playstore : MonoBehaviour {

    void GoPlaystore()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=TelmeTec");
    }
}
