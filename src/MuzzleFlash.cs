using UnityEngine;

/// <summary>
/// Shown for _duration seconds once a shot sets _enabled, then hidden.
/// </summary>
public class MuzzleFlash : MonoBehaviour {

	public bool _enabled;
	public float _duration = 0.1f;

	private float _hideTime;

	void Update ( ) {

		if ( _enabled ) {

			_enabled = false;
			_hideTime = Time.time + _duration;
			renderer.enabled = true;

		}
		else if ( Time.time >= _hideTime ) {

			renderer.enabled = false;

		}

	}

}
