/*
 * Removes this object's GUI texture at startup on any platform other than Android or iPhone.
 */
using UnityEngine;

public class DissapearMobileButtons : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(Application.platform!=RuntimePlatform.Android && Application.platform!=RuntimePlatform.IPhonePlayer)
		Destroy(guiTexture);
	}
}
