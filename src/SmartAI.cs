using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enemy state machine driven once per frame by the AI coroutine; it patrols, chases a visible
/// player, melee attacks when close and fires bursts between melee and ranged distance.
/// </summary>
public class SmartAI : CharacterLife
{
    //Behavior settings
    public EnemyWeaponProperties _enemyWeapon; //The enemy weapon
    public float _rangedAttackDistance; //The distance the enemy would decide to shoot to the player
    public float _attackDistance; //The distance the enemy would decide to melee attack to the player
    public float _attackDamage; //The damage dealed in melee attack
    public float _speed; //The speed
	public float _chaseDistance; //The distance the enemy would decide to chase the player if the player is near
    public float _rotateVelocity; //The time to reach the desired angle of rotation
	public float _firingTime; //The time firing and aiming delimiter
    public bool _inverted; //Sets the object to walk backwards
    public bool _relaxEveryWaypoint; //The enemy will relax before going to every point of the premade patrol points
	public string _idleAnimation; //The idle animation name
    public string _walkAnimation; //The walking animation name
    public string _attackAnimation; //The attack animation name
    public PatrolTypes _patrolType; //The selected patrol style
    public GameObject[]  _patrolSecuence; //Premade patrol points
	public float _timeRelaxing = 2f; //The seconds the enemy would be halted

    //Player GameObject
    private GameObject _player;

    //Shooting
    private GameObject _shootPoint; //The front of the object, where is the start of the vectors

    //Waypoint system
    private GameObject[] _pathPoints; //The path points where to move
    private Vector3 _moveDirection; //Where is the next waypoint
    private Vector3 _pointDirection; //Where is the next waypoint
    private Vector3 _patrolDirection; //Where is the next waypoint

    //Reference stuff
	public Vector3 _transformOffset = Vector3.up; //How high is the vector start from the transform position
	private int _inversion; //Sets the object to walk backwards
    private int _patrolSecuenceIndex; //Premade patrol secuence index
    private float _shootingTime; //The time aiming or shooting
    private bool _isNearThePlayer; //Check if the character has seen the player once
    private bool _isAimingOrShooting; //Check if the enemy is aiming or shooting
    private bool _damageDealed; //Checks if the damage of the melee attack was dealed
    private bool _isChasingPlayer; //Check if is near the player, so patrol is now is to follow the player
    private bool _reachedPremadeSecuencePoint; //Checks if the enemy reached a premade point, it's meant to be used with PatrolTypes.premadeRelax because it's advantage is that the enemy would only relax if he arrives to an premade point
    public bool _canPatrol = true; //Checks if the enemy can patrol or imidiately go to the enemy

    //Checks if the enemy is near to the player
	private List<GameObject> _waypoint; //The points nearest to the player	

    void Start()
    {
        _rules = FindObjectOfType(typeof(GameRules)) as GameRules;
        _spawner = FindObjectOfType(typeof(EnemySpawner)) as EnemySpawner;

        _pathPoints = GameObject.FindGameObjectsWithTag("Waypoint");
		_waypoint = new List<GameObject>();
		
        if (_inverted)
        {
            _inversion = -1;
        }
        else
        {
            _inversion = 1;
        }

        _player = GameObject.FindWithTag("Player");

        if(_canPatrol)
        {
            _enemyBehaviour = EnemyBehaviours.patrol;
        }
        else
        {
            _enemyBehaviour = EnemyBehaviours.walk;
        }

        InitializeHitAnimation();
        DeterminingType(_patrolType);
        WaypointCharacterSearch();

        StartCoroutine("AI");
    }

    IEnumerator AI()
    {
        while (_life > 0)
        {
            switch (_enemyBehaviour)
            {
                case EnemyBehaviours.idle:
                    animation.Play(_idleAnimation);
                    break;
                case EnemyBehaviours.walk:
                    Move();
                    break;
                case EnemyBehaviours.attack:
                    MeleeAttack();
                    break;
                case EnemyBehaviours.rangedattack:
                    DistanceAttack();
                    break;
                case EnemyBehaviours.patrol:
                    Patrol(_patrolType);
                    break;
            }

            yield return null;
        }
    }

    void Move()
    {
        animation.Play(_walkAnimation);
        
        if(!_player)
        {
            _enemyBehaviour = EnemyBehaviours.idle;
        }
        else if (Vector3.Distance(_player.transform.position, transform.position) <= _rangedAttackDistance && Vector3.Distance(_player.transform.position, transform.position) > _attackDistance && _enemyWeapon._status != WeaponStatus.empty && _isChasingPlayer)
        {
            _enemyBehaviour = EnemyBehaviours.rangedattack;
        }
        else if (Vector3.Distance(_player.transform.position, transform.position) <= _attackDistance)
        {
            _enemyBehaviour = EnemyBehaviours.attack;
        }
        else
        {
            // Layer 8 is removed from the mask, so terrain on that layer never blocks the sight
            // lines and waypoint rays below.
            int terrainLayer = 1 << 8;
            int walkable = ~terrainLayer;
			
			if (Vector3.Distance(_player.transform.position, transform.position) <= _chaseDistance)
            {
                _isNearThePlayer = true;
                RaycastHit hit;

				// Sight line runs between both positions raised by _transformOffset. If it hits
				// nothing, _isChasingPlayer keeps its previous value.
				if (Physics.Linecast (transform.position + _transformOffset, _player.transform.position + _transformOffset, out hit, walkable))
                {
                    if (hit.collider.tag == "Player") 
					{
                        _isChasingPlayer = true;
                    }
                    else
                    {
                        _isChasingPlayer = false;
                    }
                }
			}
			else 
			{
                _isChasingPlayer = false;

                // The player just left chase range after being near once, so the enemy picks a new
                // route instead of heading for the stale target.
                if (_isNearThePlayer)
                {
                    if (_canPatrol)
                    {
                        PatrolPointSearch();
                        _enemyBehaviour = EnemyBehaviours.patrol;
					}
                    else
                    {
                        WaypointCharacterSearch();
                    }

                    _isNearThePlayer = false;
				
                    // Returning here skips the movement step for this frame, since _moveDirection
                    // may still point at the player.
                    return;
				}
			}
			
            if (_isChasingPlayer)
            {
                _moveDirection = _player.transform.position - transform.position;
            }
            else
            {
                // Within 2 units of the current waypoint a new one is chosen; this frame then
                // reuses the previous _moveDirection.
                if (Vector3.Distance(_pointDirection, transform.position) <= 2f )
                {
				    WaypointCharacterSearch ();
                }
                else
                {
                    _moveDirection = _pointDirection - transform.position;
                }
            }
			
            // Flattened so the enemy only turns around the vertical axis.
            _moveDirection.y = 0;
            Quaternion rotation = Quaternion.LookRotation(_moveDirection);

            // _rotateVelocity * deltaTime is the Slerp fraction, for example 5 at 60 fps turns
            // about 8% of the remaining angle per frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, _rotateVelocity * Time.deltaTime);
            // _inversion of -1 makes the enemy move away from the direction it faces.
            transform.Translate(Vector3.forward * _inversion * _speed * Time.deltaTime);
        }
    }

	/// <summary>
	/// Picks the waypoint closest to the player among those with no obstacle in the way, skipping
	/// the current target so the enemy never reselects the point it just reached.
	/// </summary>
	void WaypointCharacterSearch()
    {
        Vector3 direction = Vector3.zero;
		float length = float.PositiveInfinity;
		int terrainLayer = 1 << 8;
		int walkable = ~terrainLayer;
		
        //If we don't see them, take out the points we can't see
        for (int i = 0; i < _pathPoints.Length; i++)
        {
			// Ray length is measured from the raised start while the ray itself starts at the
			// feet.
			float visible = Vector3.Distance(_pathPoints[i].transform.position, transform.position + _transformOffset);
			Vector3 dir = Vector3.Normalize(_pathPoints[i].transform.position - transform.position);
			
			if(!Physics.Raycast(transform.position, dir, visible, walkable))
            {
                _waypoint.Add(_pathPoints[i]);
            }
        }
		
        //Then we take the nearest to the player
		for (int i = 0; i < _waypoint.Count; i++)
        {
			float PPformula = Vector3.Distance(_player.transform.position, _waypoint[i].transform.position);
			
			if (PPformula < length && _waypoint[i].transform.position != _pointDirection)
            {
				length = PPformula;
				direction = _waypoint[i].transform.position;
			}
		}
		
		// _waypoint is shared scratch space and must be empty before the next search.
		_waypoint.Clear();
        // If no waypoint is visible, the target falls back to the world origin.
        _pointDirection = direction;
	}

    /// <summary>
    /// Same visibility filter, but it picks the point nearest the premade patrol point at index, so
    /// the enemy heads toward its route using visible waypoints.
    /// </summary>
    void PatrolPointSearch(int index)
    {
        Vector3 direction = Vector3.zero;
        float length = float.PositiveInfinity;
        int terrainLayer = 1 << 8;
        int walkable = ~terrainLayer;

        //If we don't see them, take out the points we can't see
        for (int i = 0; i < _pathPoints.Length; i++)
        {
            float visible = Vector3.Distance(_pathPoints[i].transform.position, transform.position + _transformOffset);
            Vector3 dir = Vector3.Normalize(_pathPoints[i].transform.position - transform.position);

            if (!Physics.Raycast(transform.position, dir, visible, walkable))
            {
                _waypoint.Add(_pathPoints[i]);
            }
        }

        //Then we take the nearest to the premade patrol point
        for (int i = 0; i < _waypoint.Count; i++)
        {
            float PPformula = Vector3.Distance(_patrolSecuence[index].transform.position, _waypoint[i].transform.position);

            if (PPformula < length && _waypoint[i].transform.position != _patrolDirection)
            {
                length = PPformula;
                direction = _waypoint[i].transform.position;
            }
        }

        _waypoint.Clear();
        _patrolDirection = direction;
    }

    /// <summary>
    /// Picks a random visible waypoint different from the current patrol target.
    /// </summary>
    void PatrolPointSearch()
    {
        Vector3 direction = _patrolDirection;
        int terrainLayer = 1 << 8;
        int walkable = ~terrainLayer;

        //If we don't see them, take out the points we can't see
        for (int i = 0; i < _pathPoints.Length; i++)
        {
            float visible = Vector3.Distance(_pathPoints[i].transform.position, transform.position + _transformOffset);
            Vector3 dir = Vector3.Normalize(_pathPoints[i].transform.position - transform.position);

            if (!Physics.Raycast(transform.position, dir, visible, walkable) && _pathPoints[i].transform.position != _patrolDirection)
            {
                _waypoint.Add(_pathPoints[i]);
            }
        }

        // Only new points are listed; with none in sight the enemy keeps its target.
        while (direction == _patrolDirection && _waypoint.Count > 0)
        {
            direction = _waypoint[Random.Range(0, _waypoint.Count)].transform.position;
        }

        _waypoint.Clear();
        _patrolDirection = direction;
    }

    void Patrol(PatrolTypes patrolType)
    {
        animation.Play(_walkAnimation);

        int terrainLayer = 1 << 8;
        int walkable = ~terrainLayer;

        if (_player)
        {
            if (patrolType == PatrolTypes.premade || patrolType == PatrolTypes.premadeRelax)
            {
                // Within 2 units of the current premade point, move on to the next one and wrap to
                // 0 after the last.
                if (Vector3.Distance(_patrolSecuence[_patrolSecuenceIndex].transform.position, transform.position) <= 2f )
                {
                    _patrolSecuenceIndex++;

                    if (_patrolSecuenceIndex == _patrolSecuence.Length)
                    {
                        _patrolSecuenceIndex = 0;
                    }

                    // Tells premadeRelax to pause at the next waypoint arrival.
                    _reachedPremadeSecuencePoint = true;
                }
            }

            if(Vector3.Distance(_player.transform.position, transform.position) <= _chaseDistance)
            {
                RaycastHit hit;

                if (Physics.Linecast(transform.position + _transformOffset, _player.transform.position + _transformOffset, out hit, walkable))
                {
                    if (hit.collider.tag == "Player")
                    {
                        _enemyBehaviour = EnemyBehaviours.walk;
                    }
                    else
                    {
                        StillPatrol(patrolType);
                    }
                }
                else
                {
                    StillPatrol(patrolType);
                }
            }
            else
            {
                StillPatrol(patrolType);
            }
        }

        // With no player the enemy keeps moving along its last _moveDirection.
        _moveDirection.y = 0f;
        Quaternion rotation = Quaternion.LookRotation(_moveDirection);

        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, _rotateVelocity * Time.deltaTime);
        transform.Translate(Vector3.forward * _inversion * _speed * Time.deltaTime);
    }

    void StillPatrol(PatrolTypes patrolType)
    {
        if (Vector3.Distance(_patrolDirection, transform.position) <= 2f)
        {
            DeterminingType(patrolType);
        }
        else
        {
            _moveDirection = _patrolDirection - transform.position;
        }
    }

    void DeterminingType(PatrolTypes patrolType)
    {
        switch (patrolType)
        {
            case PatrolTypes.premade:
                PatrolPointSearch(_patrolSecuenceIndex);
                break;
            case PatrolTypes.premadeRelax:
                // With _relaxEveryWaypoint the enemy pauses at every waypoint, not only at premade
                // points.
                if (_reachedPremadeSecuencePoint || _relaxEveryWaypoint)
                {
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
                StartCoroutine("Relax", _timeRelaxing);
                break;
        }
    }

    /// <summary>
    /// Holds the enemy idle for the given seconds, then resumes patrolling with a newly chosen
    /// target; this coroutine handles retargeting for the relax patrol types.
    /// </summary>
    IEnumerator Relax(float secondsRelaxing)
    {
        _enemyBehaviour = EnemyBehaviours.idle;
        yield return new WaitForSeconds(secondsRelaxing);
        _enemyBehaviour = EnemyBehaviours.patrol;

        switch (_patrolType)
        {
            case PatrolTypes.randomRelax:
                PatrolPointSearch();
                break;
            case PatrolTypes.premadeRelax:
                PatrolPointSearch(_patrolSecuenceIndex);
                break;
        }

        yield return null;
    }   

    void MeleeAttack()
    {
        // The enemy only leaves the attack state near the start of the clip, so a swing already
        // under way always finishes.
        if (_player && Vector3.Distance(_player.transform.position, transform.position) > _attackDistance && animation[_attackAnimation].normalizedTime <= 0.05f)
        {
            _enemyBehaviour = EnemyBehaviours.walk;
        }
        else if(!_player)
        {
            _enemyBehaviour = EnemyBehaviours.idle;
        }
        else
        {
            animation.Play(_attackAnimation);
            // Damage is applied once per swing after 60% of the clip and only if the player is
            // still in range.
            if (animation[_attackAnimation].normalizedTime >= 0.5f && animation[_attackAnimation].normalizedTime >= 0.6f && !_damageDealed)
            {
                if (Vector3.Distance(_player.transform.position, transform.position) <= _attackDistance)
                {
                    _player.SendMessage("ApplyDamage", _attackDamage);
                }
                _damageDealed = true;
            }
            else if (animation[_attackAnimation].normalizedTime >= 1f && _damageDealed)
            {
                animation[_attackAnimation].normalizedTime = 0f;
                _damageDealed = false;
            }
        }
    }

    void DistanceAttack()
    {
        // Out of range or out of ammo: keep firing while reloading, otherwise stop and return to
        // walking.
        if (_player && (Vector3.Distance(_player.transform.position, transform.position) > _rangedAttackDistance || _enemyWeapon._status == WeaponStatus.empty))
        {
            if (!_enemyWeapon._isReloading)
            {
                _enemyWeapon.Shoot(false);
                _enemyBehaviour = EnemyBehaviours.walk;
            }
            else
            {
                _enemyWeapon.Shoot(true);
            }
        }
        else if (!_player)
        {
            _enemyWeapon.Shoot(false);
            _enemyBehaviour = EnemyBehaviours.idle;
        }
        else
        {
            //Shooting code
            _moveDirection = _player.transform.position - transform.position;
            _moveDirection.y = 0f;

            Quaternion rotation = Quaternion.LookRotation(_moveDirection);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, _rotateVelocity * Time.deltaTime);

            // Tells child components the horizontal aim direction.
            gameObject.BroadcastMessage("ShootAngle", _moveDirection);

            // The burst timer is paused while the weapon reloads, so reload time is not counted as
            // aiming or firing.
            if(_enemyWeapon._status != WeaponStatus.reloading)
            {
                _shootingTime += Time.deltaTime;
            }

            // Every _firingTime seconds the enemy switches between aiming and shooting, for
            // example 2 gives 2 s aiming then 2 s firing.
            if (_shootingTime >= _firingTime)
            {
                if (_isAimingOrShooting)
                {
                    _isAimingOrShooting = false;
                }
                else
                {
                    _isAimingOrShooting = true;
                }

                _shootingTime = 0f;
            }

            if (_shootingTime <= _firingTime && _isAimingOrShooting)
            {
                _enemyWeapon.Shoot(true);
            }
            else
            {
                _enemyWeapon.Shoot(false);
            }
        }
    }
}
