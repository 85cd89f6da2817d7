/*
 * Toggles the game's pause state. On Android and iPhone, a new touch on this GUI texture flips
 * pause and swaps the shown texture. On other platforms the texture is removed and Escape toggles
 * pause using the manager's flag.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

	public Texture _pauseUnpressed, _pausePressed;
	private Texture _pauseState;
	private GameManager _manager;

	void Start ( ) {
	
		_manager = FindObjectOfType ( typeof ( GameManager ) ) as GameManager;

		_pauseState = _pauseUnpressed;

	}
	
	void Update ( ) {
	
		if ( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ) {
		
			if ( Input.touchCount > 0 ) {

				foreach ( Touch t in Input.touches ) {

					if ( t.phase == TouchPhase.Began ) {

						if ( guiTexture.HitTest ( t.position ) ) {

							// On touch builds, the current state is read from which texture is
							// showing, not from the manager's paused flag.
							if ( _pauseState == _pauseUnpressed ) {

								_manager.Pause ( true );
								_pauseState = _pausePressed;

							}
							else {

								_manager.Pause ( false );
								_pauseState = _pauseUnpressed;

							}

						}
					
					}

				}
					
			}

			// The texture is reassigned every frame, so it always reflects the latest toggle.
			guiTexture.texture = _pauseState;

		}
		else {

			Destroy ( guiTexture );

			// Only one branch can fire per frame because the second one checks the opposite flag
			// value.
			if ( Input.GetKeyDown ( KeyCode.Escape ) && _manager._isPaused == false ) {

				_manager.Pause ( true );

			}
			else if ( Input.GetKeyDown ( KeyCode.Escape ) && _manager._isPaused == true ) {

				_manager.Pause ( false );

			}


		}

	}

}
