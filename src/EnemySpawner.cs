/*
 * Spawns enemies in bursts whose rate is re-rolled every few seconds. Update alternates between
 * drawing a new window length and interval (StartRandomizer) and spawning one enemy each interval
 * (SpawnEnemy), stopping at the scene cap. Enemies appear either at a random spawn point or at the
 * one nearest the player.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

	public bool _isSpawning;
	public bool _spawnNearPlayer;
	public GameObject[] _enemyPrefabs;
	/// <summary>
	/// The count only rises in this class, so whatever destroys enemies must lower it for spawning
	/// to resume below the cap.
	/// </summary>
	public int _enemiesOnScene, _maxEnemiesInScene = 20;

	private GameObject[] _spawnPoints;
	private GameObject _player;

	public float _randomizertimemin = 5.0f;
	public float _randomizertimemax = 15.0f;
	public float _enemyspawnmin = 0.1f;
	public float _enemyspawnmax = 1.0f;
	private float _nextrandomizer;
	private float _enemyspawn;
	private float _spawntime;
	private float _nextenemyspawn;

	void Start ( ) {
	
		_player = GameObject.FindWithTag ( "Player" );
		_spawnPoints = GameObject.FindGameObjectsWithTag ( "Spawnpoint" );

	}

	void Update ( ) {
	
		if ( _isSpawning && _enemiesOnScene < _maxEnemiesInScene && _player ) {

			// _spawntime starts at 0, so the first active frame draws a window; when a window ends
			// the next one starts with a new interval.
			if ( Time.time > _spawntime ) {

				//	Schedule next spawn.
				StartRandomizer ( );
			
			}
			else if ( Time.time > _nextenemyspawn ) {

				//	Spawn one enemy.
				SpawnEnemy ( );
			
			}

		}
		else if ( Time.time > _nextenemyspawn ){
		
			// While spawning is blocked, the next spawn time creeps forward one interval per frame
			// instead of jumping, so it stays near the current time.
			_nextenemyspawn += _enemyspawn;

		}

	}

	void StartRandomizer ( ) {
	
		/*
		 * 	1)	Schedule time until next spawn.
		 *  2)	Schedule speed of spawnings.
		 */

		_nextrandomizer = Random.Range ( _randomizertimemin, _randomizertimemax );
		// Example: window 8 s with interval 0.5 s gives about 16 spawns, fewer if the cap is hit.
		_enemyspawn = Random.Range ( _enemyspawnmin, _enemyspawnmax );
		_spawntime = Time.time + _nextrandomizer;
		
	}

	void SpawnEnemy ( ) {

		if ( _spawnNearPlayer ) {
		
			Instantiate ( _enemyPrefabs [ Random.Range ( 0, _enemyPrefabs.Length ) ], NearPlayerSpawnPosition ( ), transform.rotation );
		
		}
		else {

			// Random.Range with ints excludes the maximum, so the index stays within the array.
			Vector3 pos = _spawnPoints [ Random.Range ( 0, _spawnPoints.Length ) ].transform.position;
			Instantiate ( _enemyPrefabs [ Random.Range ( 0, _enemyPrefabs.Length ) ], pos, transform.rotation );	

		}
		
		_enemiesOnScene ++;
		_nextenemyspawn = Time.time + _enemyspawn;

	}

	Vector3 NearPlayerSpawnPosition ( ) {
	
		// If there are no spawn points, the loop never runs and the enemy appears at the world
		// origin.
		Vector3 nearestSpanwPoint = Vector3.zero;
		float nearestDistance = Mathf.Infinity;

		for ( int i = 0; i < _spawnPoints.Length; i ++ ) {

			float currentDistance = Vector3.Distance ( _player.transform.position, _spawnPoints [ i ].transform.position );

			if ( currentDistance < nearestDistance ) {
			
				nearestDistance = currentDistance;
				nearestSpanwPoint = _spawnPoints [ i ].transform.position;

			}

		}

		return nearestSpanwPoint;
	
	}

}
