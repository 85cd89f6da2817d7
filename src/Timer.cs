/*
 * Shows elapsed play time in minutes, seconds and tenths on this object's GUIText once StartTimer
 * runs; StopTimer freezes the display.
 */
using UnityEngine;

public class Timer : MonoBehaviour {

	public int _minutes;
	public int _seconds;
	public int _fraction;

	public float _startTime;
	public float _playTime;
	public float _FadeSpeed;

	private bool _go;
	
	void Start ( ) {
	
		// Without a GUIText the component disables itself, so Update never runs.
		if ( !guiText ) {
		
			Debug.Log ( "This timer requires a GUIText component" );
			enabled = false;
			return;
		
		}
	
	}

	void Update ( ) {
	
		if ( _go ) {
		
			_playTime = Time.time - _startTime;

			// Example: 125.37 s gives 2 minutes, 5 seconds and fraction 3, shown as Time: 2'5"3,
			// with seconds not zero-padded.
			_minutes = (int) ( _playTime / 60f );
			_seconds = (int) ( _playTime % 60f );
			_fraction = (int) ( _playTime * 10 ) % 10;

			guiText.text = string.Format ( "Time: {0}'{1}\"{2}", _minutes, _seconds, _fraction );
		
		}
	
	}

	public void StartTimer ( ) {
	
		_startTime = Time.time;
		_go = true;
	
	}

	public void StopTimer ( ) {
	
		_go = false;
	
	}

}
