/*
 * Decides each frame whether the stage is cleared, using the selected mode. Cleaning stops
 * spawning once enough enemies are killed, then waits _overTimeDuration. Survival waits
 * _deadDuration after the player dies. RunOrDie clears once FinishArea sets the save-area flag.
 */
using UnityEngine;

public class GameRules : MonoBehaviour {
	
	public GameModes _gameMode;
	public GameManager _manager;
	public EnemySpawner _spawner;
	public Timer _timer;
	public int _enemiesToKill;
	public float _overTimeDuration;
	public float _deadDuration;
	public float _timeRecord;
	public bool _isOverTimeBonus;
	public bool _isSaveAreaReached;
	public bool _isStageClear;

	private float _time;

	void Start ( ) {

		_manager = FindObjectOfType ( typeof ( GameManager ) ) as GameManager;
		_spawner = FindObjectOfType ( typeof ( EnemySpawner ) ) as EnemySpawner;
		_timer = FindObjectOfType ( typeof ( Timer ) ) as Timer;

		// Cleaning mode never starts the timer.
		if ( _gameMode != GameModes.Cleaning ) {

			_timer.StartTimer ( );

		}

	}

	void Update ( ) {

		if ( !_isStageClear ) {

			switch ( _gameMode ) {

			case GameModes.Cleaning :

				CleaningMode ( );

				break;

			case GameModes.Survival :

				SurvivalMode ( );

				break;

			case GameModes.RunorDie :

				RunOrDieMode ( );

				break;

			}

		}
		else {
		
			// Once cleared, LevelClear is called on every following frame, not once.
			_manager.LevelClear ( );

		}

	}

	void CleaningMode ( ) {
	
		if ( _manager._enemiesKilled >= _enemiesToKill ) {

			_spawner._isSpawning = false;
			_isOverTimeBonus = true;
			
		}

		if ( _isOverTimeBonus ) {
		
			// The delay is counted in scaled frame time, so it stalls while time is paused.
			_time += Time.deltaTime;

			if ( _time >= _overTimeDuration ) {
			
				_isStageClear = true;

			}

		}
	
	}

	void SurvivalMode ( ) {
	
		if ( _manager._isPlayerDead ) {

			// StopTimer only clears a flag, so calling it every frame while dead is harmless.
			_timer.StopTimer ( );

			_time += Time.deltaTime;
		
			if ( _time >= _deadDuration ) {

				_isStageClear = true;
			
			}

		}
	
	}

	void RunOrDieMode ( ) {
	
		if ( _isSaveAreaReached ) {

			_isStageClear = true;

		}
	
	}

}
