using UnityEngine;

public class SmartWall : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        print("aaaaaaaaa");
        // Requests the Airpush offer wall once, when this object starts.
        CallAirpush.SmartWall();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
