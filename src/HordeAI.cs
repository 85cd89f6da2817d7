using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Horde AI, is an AI that can patrol random places 
/// or through premade waypoints and chase the player
/// </summary>
public class HordeAI : CharacterLife 
{
	/// <summary>
	/// The attack distance
	/// </summary>
	public float _attackDistance;
	/// <summary>
	/// The attack damage
	/// </summary>
	public float _attackDamage;
	/// <summary>
	/// The speed
	/// </summary>
	public float _speed;
	/// <summary>
	/// The chase distance
	/// </summary>
	public float _chaseDistance;
	/// <summary>
	/// it is the offset of the raycast transform
	/// </summary>
	public Vector3 _transformOffset = Vector3.up;
	/// <summary>
	/// the rotation velocity to smooth the rotation
	/// </summary>
	public float _rotateVelocity = 0;
	/// <summary>
	/// if it's inverted the movement will be done backwards
	/// </summary>
	public bool _inverted;
	/// <summary>
	/// Patrol can start with patrol; 
	/// if it is false the AI start missing
	/// </summary>
	public bool _canPatrol = true;
	/// <summary>
	/// If relax every waypoint is true
	/// the enemy will relax always after arrive
	/// to patrol point
	/// </summary>
	public bool _relaxEveryWaypoint;
	/// <summary>
	/// The time relaxing in idle state
	/// </summary>
	public float _timeRelaxing = 2;
	/// <summary>
	/// The idle animation.
	/// </summary>
	public string _idleAnimation;
	/// <summary>
	/// The walk animation
	/// </summary>
	public string _walkAnimation;
	/// <summary>
	/// The attack animation
	/// </summary>
	public string _attackAnimation;
	/// <summary>
	///Choose the patrol type to predetermine pattern
	///or random pattern
	///"relax" in the name mean that the enemy will
	///get in idle state at the end 
	///of the waypoints secuence 
	/// </summary>
	public PatrolTypes _patrolType;
	/// <summary>
	/// If you select in patrol type
	/// "premade",
	/// you need to create a waypoints
	/// and set waypoint's secuence
	/// </summary>
	public GameObject[] _patrolSecuence;
	/// <summary>
	/// The player's transform
	/// </summary>
	GameObject _player;
	/// <summary>
	/// Store the path points
	/// </summary>
	GameObject[] _pathPoints;
	/// <summary>
	// Store the waypoints only when are needed to pursuit the player
	/// </summary>
	List<GameObject> _waypoint;
	/// <summary>
	/// enemy's move direction
	/// </summary>
	Vector3 _moveDirection;
	/// <summary>
	/// enemy's direction if it is need
	/// to pursuit the player
	/// </summary>
	Vector3 _pointDirection;
	/// <summary>
	/// To give the direction to ennemy
	/// </summary>
	Vector3 _patrolDirection;
	/// <summary>
	/// The inversion will multiply the speed trim 
	/// so it can change the enemy's reproduction orientation
	/// </summary>
	int _inversion;
	/// <summary>
	/// With wich secuence point is 
	/// </summary>
	int _patrolSecuenceIndex;
	/// <summary>
	///Check if it is near the player 
	/// </summary>
	bool _isNearThePlayer;
	/// <summary>
	// Stores if the enemy has dealed damage
	/// </summary>
	bool _damageDealed;
	/// <summary>
	// Check wich way it should be taken
	/// </summary>
	bool _isChasingPlayer;
	/// <summary>
	/// If enemy has reach all secuence points, the predictable AI is stopped
	/// </summary>
	bool _reachedPremadeSecuencePoint;
	
	// Use this for initialization
	void Start ()
	{	
		_rules = FindObjectOfType(typeof(GameRules)) as GameRules;
		_spawner = FindObjectOfType(typeof(EnemySpawner)) as EnemySpawner;
		//Set up animations
		SetUpAnimation();
		_waypoint = new List<GameObject>();
		//search path points, create a waypoint and instantiate it as
		//a path point
		_pathPoints = GameObject.FindGameObjectsWithTag("Waypoint");
		//Determinate if inverted or not and set it
		//to inversion in variable that multiply speed trim
		if (_inverted) _inversion = -1;
		else _inversion = 1;
		//Search the player
		_player = GameObject.FindWithTag("Player");
		//if character can patrol, enemy behaviour needs to be patrol 
		if (_canPatrol)
		{
			_enemyBehaviour = EnemyBehaviours.patrol;
		}
		else
		{
			//Put the behaviour to walk
			//so it will be pursuit the player and meele attack
			_enemyBehaviour = EnemyBehaviours.walk;
		}
		//Initialize Hit animation
		InitializeHitAnimation();
		//Apply patrol type
		DeterminingType(_patrolType);
		//Coroutine AI normal speed
		StartCoroutine("AI");
	}
	
	/// <summary>
	/// Manage AI
	/// </summary>
	IEnumerator AI()
	{
		//while the enemy's life is not empty, run the coroutine
		while (_life > 0)
		{
			//Choose what it will be done depending on the AI behaviour
			//(Look what each method does)
			switch (_enemyBehaviour)
			{
			case EnemyBehaviours.idle:
				animation.Play(_idleAnimation);
				break;
			case EnemyBehaviours.walk:
				Move();
				break;
			case EnemyBehaviours.attack:
				Attack();
				break;
			case EnemyBehaviours.patrol:
				Patrol(_patrolType);
				break;
			}
			//Like fixed update, but unlimited so you can use methods
			//to go smoothly
			yield return null;
		}
	}
	
	/// <summary>
	/// Attack player
	/// </summary>
	void Attack()
	{
		//if player have escaped and the enemy has stopped playing, the player goes Walk behaviour
		if (_player && Vector3.Distance(_player.transform.position, transform.position) > _attackDistance 
			&& animation[_attackAnimation].normalizedTime <= 0.1f)
		{
			_enemyBehaviour = EnemyBehaviours.walk;
		}
		//if the player doesn't exist but enemy still doing the attack animation, character goes Idle behaviour
		else if(!_player)
		{
			_enemyBehaviour = EnemyBehaviours.idle;
		}
		else
		{
			//Play animation
			animation.Play(_attackAnimation);
			//if player is in the distance hit him
			if (animation[_attackAnimation].normalizedTime >= 0.5f
				&& animation[_attackAnimation].normalizedTime >= 0.6f
				&& !_damageDealed)
			{
				if (Vector3.Distance(_player.transform.position, transform.position) <= _attackDistance)
				{
					_player.SendMessage("ApplyDamage", _attackDamage, SendMessageOptions.DontRequireReceiver);
				}
				_damageDealed = true;
			}
			//if it has hitted, let him to hit again
			else if (animation[_attackAnimation].normalizedTime >= 1 && _damageDealed)
			{
				animation[_attackAnimation].normalizedTime = 0;
				_damageDealed = false;
			}
		}
	}
	
	/// <summary>
	///Approach to the player following him or approach to the distance
	/// </summary>
	void Move()
	{
		//Play animation and call methods
		animation.Play(_walkAnimation);
		
		//if player doesn't exist enemy will be idle
		if(!_player)
		{
			_enemyBehaviour = EnemyBehaviours.idle;
		}
		else
		{
			//if player is near the enemy, enemy will attack him
			if (Vector3.Distance(_player.transform.position, transform.position) <= _attackDistance)
				_enemyBehaviour = EnemyBehaviours.attack;
			else
			{
				//search in raycast if player is near
				//enabling in layer mask other objects exept player objects or childs
				//"not player layer"
				LayerMask layerMask = 1 << 8;
				// Inverting 1 << 8 gives a mask of every layer except layer 8, so casts ignore
				// colliders on that layer.
				layerMask = ~layerMask;
				
				//if distance to player is smaller enoguh, the enemy
				//is in "attack zone" he will detect the player
				if (Vector3.Distance(_player.transform.position, transform.position) <= _chaseDistance)
				{
					_isNearThePlayer = true;
					
					RaycastHit hit;
					//Create a linecast and link it to hit
					//to with the enumeration layer mask activated so 
					//the raycast will ignore the player
					//if outside the distance, the enemy
					//will detect the player
					if(Physics.Linecast(transform.position + _transformOffset, 
						_player.transform.position + _transformOffset,out hit, layerMask))
					{
						// The linecast reports the first collider on the line. A Player tag means
						// nothing stood between the enemy and the player, which counts as sight.
						if(hit.collider.tag == "Player")
						{
							// Sight is refreshed only while the player is within _chaseDistance
							// and the linecast hits something. Otherwise the previous value is
							// kept.
							_isChasingPlayer =true;
						}
						else
						{
							_isChasingPlayer = false;
						}
					}
				}
				else
				{
					//If enemy dont detect player,
					//enemy will patrol or miss where the player was
					_isChasingPlayer = false;
					// Leaving _chaseDistance after having been close triggers exactly one search.
					// The return skips movement for this frame.
					if (_isNearThePlayer)
					{
						//Check if player is near the place where player was
						//Per each if the have detected the player, enemy will
						//search on way points
						if(_canPatrol) 
						{
							// This picks a random visible waypoint and hands control back to
							// patrol.
							PatrolPointSearch();
							//set the AI behaviour into patrol state
							_enemyBehaviour = EnemyBehaviours.patrol;
						}
						else
						{
							WaypointCharacterSearch();
						}
						_isNearThePlayer = false;
						
						return;
					}
				}
				//Check if enemy is looking for the player
				if(_isChasingPlayer)
				{
					//Move enemy direction to player position, delete y axis
					//to the direction cant fly or can't go in y axis
					_moveDirection = (_player.transform.position - transform.position);
				}
				//if enemy is near the searching place, it will search another path point
				//to pursuit the player
				else if (Vector3.Distance(_pointDirection,transform.position)<= 1)
				{
					// Within 1 unit of the search point, the enemy picks the next visible waypoint
					// nearest the player and keeps hunting.
					WaypointCharacterSearch();
				}
				//Else the enemy stay searching the player
				else
				{
					//Move enemy direction to searching position, delete y axis
					//to the direction cant fly or can't go in y axis
					_moveDirection = (_pointDirection- transform.position);
				}
				// This is shared by all three branches. Movement on this frame follows whichever
				// direction was last set.
				_moveDirection.y = 0;
				//smooth rotation
				Quaternion rotation = Quaternion.LookRotation(_moveDirection);
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, _rotateVelocity * Time.deltaTime);
				transform.Translate (Vector3.forward * _inversion * _speed * Time.deltaTime);
			}
		}
	}
	
	/// <summary>
	/// Search where the player is and go to its place
	/// </summary>
	void WaypointCharacterSearch()
	{
		//determinate the closest way point to the player, 
		//so enemy will go to the closest waypoint of the player
		Vector3 closestPoint = Vector3.zero;
		// Infinity makes the first candidate win. If no waypoint qualifies, the target stays at
		// Vector3.zero.
		float closestDistance = Mathf.Infinity;
		LayerMask layerMask = 1 << 8;
		layerMask = ~layerMask;
		for (int i = 0; i < _pathPoints.Length; ++i)
		{
			float distanceObstacle = Vector3.Distance(_pathPoints[i].transform.position, transform.position + _transformOffset);
			
			// Only waypoints with no collider (outside layer 8) on the ray from the enemy toward
			// them become candidates. Each call rebuilds the list and clears it afterwards.
			Vector3 directionObstacle = Vector3.Normalize(_pathPoints[i].transform.position - transform.position);
			//Search realy close waypoints, coding a raycast and know what objects 
			//are between the path point and the enemy,
			//in this way enemy will do a logic path
			if (!Physics.Raycast(transform.position, directionObstacle, distanceObstacle, layerMask))
			{
				_waypoint.Add(_pathPoints[i]);
			}
		}
		//Evaluate which path point is near the player
		//so the enemy will search 
		//where the player was
		for (int i = 0; i < _waypoint.Count; ++i)
		{
			float distance = Vector3.Distance(_player.transform.position, _waypoint[i].transform.position);
			//Evaluate and determinate the closest point
			//Also if the closest point is here where the enemy is,
			//it will search another point
			if (distance < closestDistance
				&& _waypoint[i].transform.position != _pointDirection)
			{ 
				closestDistance = distance;
				closestPoint = _waypoint[i].transform.position;
			}
		}
		//Clear the list
		_waypoint.Clear();
		//Set the point to the enemy point
		_pointDirection = closestPoint;
	}
	
	void PatrolPointSearch(int index)
	{
		//determinate the closest way point to the secuence point, 
		//so enemy will go to the closest waypoint of the secuence point
		Vector3 closestPoint = Vector3.zero;
		float closestDistance = Mathf.Infinity;
		LayerMask layerMask = 1 << 8;
		layerMask = ~layerMask;
		for (int i = 0; i < _pathPoints.Length; ++i)
		{
			float distanceObstacle = Vector3.Distance(_pathPoints[i].transform.position, transform.position + _transformOffset);
			
			Vector3 directionObstacle = Vector3.Normalize(_pathPoints[i].transform.position - transform.position);
			//Search realy close waypoints, coding a raycast and know what objects 
			//are between the path point and the enemy,
			//in this way enemy will do a logic path
			if (!Physics.Raycast(transform.position, directionObstacle, distanceObstacle, layerMask))
			{
				_waypoint.Add(_pathPoints[i]);
			}
		}
		//Evaluate which path point is near the secuence point
		for (int i = 0; i < _waypoint.Count; ++i)
		{
			// This is the same selection as the player search, but it measures to the current
			// sequence point. _patrolSecuence must hold an element at index, or this call fails.
			float distance = Vector3.Distance(_patrolSecuence[index].transform.position, _waypoint[i].transform.position);
			//Evaluate and determinate the closest point
			//Also if the closest point is here where the enemy is,
			//it will search another point
			if (distance < closestDistance
				&& _waypoint[i].transform.position != _patrolDirection)
			{ 
				closestDistance = distance;
				closestPoint = _waypoint[i].transform.position;
			}
		}
		//Clear the list
		_waypoint.Clear();
		//Set the point to the enemy point
		_patrolDirection = closestPoint;
	}
	
	/// <summary>
	/// Search a path point to patrol near in a raycast layer
	/// using not ennemy_layer, waypoint_layer
	/// </summary>
	void PatrolPointSearch()
	{
		//store the vector3
		Vector3 randomPoint = _patrolDirection;
		//Enable alayerMask, enabling not using raycast with an ennemy_layer
		LayerMask layerMask = 1 << 8;
		layerMask = ~layerMask;
		//search the path points
		for (int i = 0; i < _pathPoints.Length; ++i)
		{
			float distanceObstacle = Vector3.Distance(_pathPoints[i].transform.position, transform.position + _transformOffset);
			
			Vector3 directionObstacle = Vector3.Normalize(_pathPoints[i].transform.position - transform.position);
			//Search path points in a distance using a ray,
			//with not ennemy_layer, waypoint_layer
			//(look how to make a waypoint_layer)
			if (!Physics.Raycast(transform.position, directionObstacle, distanceObstacle, layerMask)
				&& _pathPoints[i].transform.position != _patrolDirection)
			{
				_waypoint.Add(_pathPoints[i]);
			}
		}
		//Search a random point in all path points
		//where the point should be new
		while (randomPoint == _patrolDirection && _waypoint.Count > 0)
		{
			// Only new points are listed; with none in sight the enemy keeps its target.
			randomPoint = _waypoint[Random.Range(0, _waypoint.Count)].transform.position;
		}
		//clear the list to use it again
		_waypoint.Clear();
		//set the direction where enemy is going to
		_patrolDirection = randomPoint;
	}
	
	/// <summary>
	/// Make patrol behaviour
	/// </summary>
	/// <param name='patrolType'>
	/// Depending in the patrol type, the patrol will have
	/// a logical patrol behaviour without a player detectd (predictable),
	/// or a random patrol behaviour without a player detected
	/// </param>
	void Patrol(PatrolTypes patrolType)
	{
		//Enemy will walk
		animation.Play(_walkAnimation);
		//Enable not player layer in layer mask
		LayerMask layerMask = 1 << 8;
		layerMask = ~layerMask;
		
		// Without a player, no new target is chosen, yet the enemy still moves along its last
		// direction below.
		if(_player)
		{
			//Change the points when is predeteminated patrol
			if(patrolType == PatrolTypes.premade 
				|| patrolType == PatrolTypes.premadeRelax)
			{
				// A sequence point counts as reached within 2 units. The index then advances and
				// wraps to 0 after the last one.
				if(Vector3.Distance(
					_patrolSecuence[_patrolSecuenceIndex].transform.position,transform.position)<= 2)
				{
					_patrolSecuenceIndex++;
					if(_patrolSecuenceIndex == _patrolSecuence.Length)
					{
						_patrolSecuenceIndex = 0;
					}
					// This flag is used only by premadeRelax, to rest once a sequence point is
					// reached. It is cleared when the rest starts.
					_reachedPremadeSecuencePoint = true;
				}
			}
			//If the player enter in distance
			//of an enemy
			if(Vector3.Distance(_player.transform.position, transform.position) 
				<= _chaseDistance)
			{
				RaycastHit hit;
				//search with linecast with not player layer, it means
				//the linecast ignore the player
				if(Physics.Linecast(transform.position + _transformOffset, 
					_player.transform.position + _transformOffset,out hit, layerMask))
				{
					// Sight while patrolling switches to walk, which chases and later searches
					// from where the player was seen.
					if(hit.collider.tag == "Player")
					{
						//If player is near, the ai behaviour is change to pursuit
						_enemyBehaviour = EnemyBehaviours.walk;
					}
					else
					{
						//if player not near, still patrol
						StillPatrol(patrolType);
					}
				}
				//Continue to patrol
				else
				{
					StillPatrol(patrolType);
				}
			}
			//Continue to patrol 
			else
			{
				StillPatrol(patrolType);
			}
		}
		// This runs after every patrol decision, including frames where no player exists.
		_moveDirection.y = 0;
		//smooth rotation
		Quaternion rotation = Quaternion.LookRotation(_moveDirection);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, _rotateVelocity * Time.deltaTime);
		//Move along the forward axis by the speed
		transform.Translate (Vector3.forward * _inversion * _speed * Time.deltaTime);
	}
	
	/// <summary>
	/// Set the enemy way to way points
	/// </summary>
	/// <param name='patrolType'>
	/// If patrol type is premade or premade relax
	/// it will go to the point secuences
	/// else it will search on way points (random)
	/// (look this method)
	/// </param>
	void StillPatrol(PatrolTypes patrolType)
	{
		//if the enemy is near a determinate distance of the 
		//secuence point, restart method 
		if (Vector3.Distance(_patrolDirection,transform.position)<= 2)
		{
			// Within 2 units of the current target, a new target is chosen, or a rest starts,
			// according to the patrol type.
			DeterminingType(patrolType);
		}
		//Else set the enemy direction to the way point
		else
		{
			_moveDirection = (_patrolDirection- transform.position);			
		}
	}
	
	/// <summary>
	/// Determinate when to search way points
	/// and when to search point secuence, and determinate
	/// how to response if relax every way point is checked
	/// </summary>
	/// <param name='patrolType'>
	/// The type of random waypoints or premade secuence that you need to search
	/// </param>
	void DeterminingType(PatrolTypes patrolType)
	{
		switch (patrolType)
		{
		case PatrolTypes.premade:
			// For premade patrols, the target is the visible waypoint nearest the current sequence
			// point, not the sequence point itself.
			PatrolPointSearch(_patrolSecuenceIndex);
			break;
		case PatrolTypes.premadeRelax:
			//Relax if relax every waypoint is checked
			//or if it has reach a point in secuence waypoints
			if (_reachedPremadeSecuencePoint || _relaxEveryWaypoint)
			{
				//launch a coroutine that 
				//make the enemy idle state
				StartCoroutine("Relax", _timeRelaxing);
				_reachedPremadeSecuencePoint = false;
			}
			else
			{
				PatrolPointSearch(_patrolSecuenceIndex);
			}
			break;
		case PatrolTypes.random:
			PatrolPointSearch();
			break;
		case PatrolTypes.randomRelax:
			//launch a coroutine that 
			//make the enemy idle state
			StartCoroutine("Relax", _timeRelaxing);
			break;
		}
	}
	
	/// <summary>
	/// the enemy Relax in this method it
	/// will walk back to patrol or search 
	/// in way points
	/// </summary>
	/// <param name='secondsRelaxing'>
	/// Seconds for the enemy stand still
	/// </param>
	IEnumerator Relax(float secondsRelaxing)
	{
		//Enemy idle state
		_enemyBehaviour = EnemyBehaviours.idle;
		//waits action for seconds
		yield return new WaitForSeconds(secondsRelaxing);
		//enemy patrol again
		_enemyBehaviour = EnemyBehaviours.patrol;
		//Give way points
		switch (_patrolType)
		{
		// Only the relax types get here, so only they need a new target after resting.
		case PatrolTypes.randomRelax:
			PatrolPointSearch();
			break;
		case PatrolTypes.premadeRelax:
			PatrolPointSearch(_patrolSecuenceIndex);
			break;
		}
		yield return null;
	}
	
	/// <summary>
	/// Setups animations
	/// in the repeat mode for patrol
	/// or the death mode for the dead, the attack mode and idle 
	/// (any animation needed)
	/// </summary>
	void SetUpAnimation()
	{
		animation[_walkAnimation].wrapMode = WrapMode.Loop;
		// ClampForever holds the last frame of the death clip instead of looping it.
		animation[_deathAnimation].wrapMode = WrapMode.ClampForever;
		// The attack clip loops so that its normalizedTime keeps running past 1. Attack relies on
		// that to rewind and swing again.
		animation[_attackAnimation].wrapMode = WrapMode.Loop;
		animation[_idleAnimation].wrapMode = WrapMode.Loop;
		
	}
}
