using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// the smartest damn AI script on earth....well its not that smart but is better than the old SmartAI script
public class SmartAIold : CharacterLife
{
    public EnemyWeaponProperties _enemyWeapon;                                      // NPC's weapon
    public float _rangedAttackDistance;                                             // distance in which the NPC switches to ranged attack
    public float _attackDistance;                                                   // distance in which the NPC switches to melee attack
    public float _attackDamage;                                                     // amount of damage the NPC's melee attack deals
    public float _speed;                                                            // NPC's movement speed
    public float _chaseDistance;                                                    // distance in which the NPC starts chasing the player
    public float _rotateVelocity;                                                   // NPC's rotation speed
    public float _firingTime;                                                       // time for which the NPC shoots before aiming the weapon again
    public bool _inverted;                                                          // true if the NPC model is inverted
    public string _idleAnimation;                                                   // NPC's inactive animation
    public string _walkAnimation;                                                   // NPC's walk animation
    public string _attackAnimation;                                                 // NPC's attack animation
    public Vector3 _transformOffset = Vector3.up;                                   // height from which raycasts are cast from
    public string _patrolPointTagName = "Waypoint";                                 // the tag which the patrol points use to identify themselves

    private GameObject _player;                                                     // player object
    private GameObject _shootPoint;                                                 // point from which NPC's projectiles shoot out
    private GameObject[] _pathPoints;                                               // array auto-filled with all navigation checkpoints
    private GameObject[] _patrolPoints;                                             // array auto-filled with all patrol points
    private Vector3 _moveDirection;                                                 // NPC's movement direction
    private Vector3 _pointDirection;                                                // direction of the closest checkpoint bound to the player
    private Vector3 _patrolDirection;                                               // direction of the closest patrol point
    private int _inversion;                                                         // -1 if NPC is not inverted, 1 if it is
    private List<GameObject> _waypoint;                                             // temp list that hold the checkpoints that have no obstacle between them and the NPC
    private List<GameObject> _patrolPoint;                                          // temp list that hold the patrol points that have no obstacle between them and the NPC
    private float _shootingTime;                                                    // NPC's ranged attack timer
    private bool _isNearThePlayer;                                                  // flag that indicates if the player is close to the NPC
    private bool _isAimingOrShooting;                                               // flag that indicates if the NPC is aiming or shooting at the player
    private bool _damageDealed;                                                     // flag that indicates if melee attack damage has been dealed
    private bool _isChasingPlayer;                                                  // flag that indicates if the NPC is chasing or navigationg to the player

    void Start ()
    {
        // rules and spawner aren't always present in the scene
        _rules = FindObjectOfType(typeof(GameRules)) as GameRules;
        _spawner = FindObjectOfType(typeof(EnemySpawner)) as EnemySpawner;

        SetUpAnimation();

        _patrolPoints = GameObject.FindGameObjectsWithTag(_patrolPointTagName);
        _pathPoints = GameObject.FindGameObjectsWithTag("Waypoint");

        // we initialize the temp lists
        _waypoint = new List<GameObject>();
        _patrolPoint = new List<GameObject>();

        // _inversion multiplies the forward translation, so an inverted model walks along its
        // local -Z axis.
        if (_inverted)
            _inversion = -1;
        else
            _inversion = 1;

        _player = GameObject.FindWithTag("Player");
        // Every NPC starts in patrol, so PatrolPointSearch must run before the first frame to give
        // _patrolDirection a target.
        _enemyBehaviour = EnemyBehaviours.patrol;

        InitializeHitAnimation();
        // Both searches need _player and the tagged point arrays found above, so they must run
        // after those lookups.
        PatrolPointSearch();
        WaypointCharacterSearch();

        // Started by name, so a rename of AI breaks this call silently.
        StartCoroutine("AI");
    }

    // main class method
    IEnumerator AI()
    {
        // The loop stops once _life drops to zero or below, so a dead or replaced NPC takes no
        // further action; KillEnemy's dead behaviour has no case here either.
        while (_life>0)        // if the NPC is alive...
        {
            switch (_enemyBehaviour)         // ...depending on its behaviour it..
            {
                case EnemyBehaviours.idle:          // ...does nothing or...
                    animation.Play(_idleAnimation);
                    break;
                case EnemyBehaviours.walk:          // ...follows the player or..
                    Move();
                    break;
                case EnemyBehaviours.attack:        // ...melee-attacks the player or...
                    MeleeAttack();
                    break;
                case EnemyBehaviours.rangedattack:  // ...throws direct projectiles at the player or...
                    DistanceAttack();
                    break;
                case EnemyBehaviours.patrol:        // ...patrols the area
                    Patrol();
                    break;
            }
            // Yielding null runs one behaviour step per frame, which is why every movement step
            // scales by Time.deltaTime.
            yield return null;
        }
    }

    // NPC will follow the player character towards its direction
    private void Move()
    {
        animation.Play(_walkAnimation);

        if (_player == null)    // in case the player is null (the character is dead) the NPC enters into idle mode
        {
            _enemyBehaviour = EnemyBehaviours.idle;
        }
        else if (Vector3.Distance(_player.transform.position, transform.position) <= _rangedAttackDistance && Vector3.Distance( _player.transform.position, transform.position) > _attackDistance && _enemyWeapon._status!= WeaponStatus.empty && _isChasingPlayer)
        {
            _enemyBehaviour = EnemyBehaviours.rangedattack;     // if the player is close enough and their weapon still has ammo, the NPC initiates a ranged attack
        }
        else if (Vector3.Distance(_player.transform.position, transform.position) <= _attackDistance)
        {
            _enemyBehaviour = EnemyBehaviours.attack;           // if the player is close enough for a melee attack
        }
        else
        {
            // All layers except layer 8, so casts ignore anything on that layer.
            LayerMask levelMask = 1 << 8;
            levelMask = ~levelMask;
            
            if (Vector3.Distance(_player.transform.position, transform.position) <= _chaseDistance)    
            {
                _isNearThePlayer = true;

                RaycastHit hitInfo;

                // we fire a raytrace between the NPC and the player to determine whether the NPC can see the players
                if (Physics.Linecast(transform.position + _transformOffset, _player.transform.position+_transformOffset, out hitInfo, levelMask))
                {
                    if(hitInfo.collider.tag=="Player")
                        _isChasingPlayer = true;
                    else
                        _isChasingPlayer = false;
                }
            }
            else
            {
                _isChasingPlayer = false;

                // is the player is not close enough the NPC enters in patrol mode
                if (_isNearThePlayer)
                {
                    PatrolPointSearch();
                    _enemyBehaviour = EnemyBehaviours.patrol;
                    _isNearThePlayer = false;
                    return;
                }
            }

            if (_isChasingPlayer)
            {
                _moveDirection = _player.transform.position - transform.position;
            }
            else if (Vector3.Distance(_pointDirection, transform.position) <= 2)
            {
                WaypointCharacterSearch();
            }
            else
            {
                _moveDirection = _pointDirection - transform.position;
            }

            // Flattened so the NPC only turns around the vertical axis; a zero vector here makes
            // LookRotation log a warning and return identity.
            _moveDirection.y = 0;
            Quaternion rotation = Quaternion.LookRotation(_moveDirection);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, _rotateVelocity * Time.deltaTime);

            // Movement is along the NPC's own forward axis after the partial turn, so it curves
            // toward the target instead of sliding straight at it.
            transform.Translate(Vector3.forward * _inversion * _speed * Time.deltaTime);
        }
    }

    // takes all checkpoints around the NPC and sets the one potentially closest to the player
    private void WaypointCharacterSearch()
    {
        Vector3 closest = Vector3.zero;
        
        float distance = Mathf.Infinity;
        
        LayerMask levelMask = 1 << 8;
        levelMask = ~levelMask;

        for (int i = 0; i < _pathPoints.Length; i++)
        {
            // we cast a ray to determine if the checkpoint is unobstructed
            float sphereDistance = Vector3.Distance(_pathPoints[i].transform.position, transform.position + _transformOffset);
            Vector3 direction = Vector3.Normalize(_pathPoints[i].transform.position - transform.position);

            // A point counts as reachable only when nothing outside layer 8 lies between the NPC
            // and it.
            if (!Physics.Raycast(transform.position, direction, sphereDistance, levelMask))
            {
                _waypoint.Add(_pathPoints[i]);
            }

        }
        

        
        for (int i = 0; i < _waypoint.Count; i++)
        {
            // these checkpoints are candidate to be the new destination
            float dist = Vector3.Distance(_player.transform.position, _waypoint[i].transform.position);
            // Excluding the current target forces progress to a different checkpoint after
            // arrival.
            if (dist < distance && _waypoint[i].transform.position!=_pointDirection)
            {
                // if the checkpoint is closer to the player than the previous one, it becomes the new point direction for the NPC
                distance = dist;
                closest = _waypoint[i].transform.position;
            }

        }

        _waypoint.Clear();              // the array is flushed back to 0 elements to prepare it for the next search

        _pointDirection = closest;
    }

    // the NPC will wander around the patrol points of the level at random
    private void Patrol()
    {
        animation.Play(_walkAnimation);

        LayerMask levelMask = 1 << 8;
        levelMask = ~levelMask;

        if (_player != null)            // again, if the player is not dead
        {
            if (Vector3.Distance(_player.transform.position, transform.position) <= _chaseDistance) 
            {
                RaycastHit hitInfo;
                if (Physics.Linecast(transform.position + _transformOffset, _player.transform.position + _transformOffset, out hitInfo, levelMask))
                {
                    if (hitInfo.collider.tag == "Player")       // if the player gets close enough for the NPC to see, it changes into chase mode
                    {
                        _enemyBehaviour = EnemyBehaviours.walk;
                    }
                    else
                    {
                        StillPatrol();
                    }
                }
                else
                {
                    StillPatrol();
                }

            }
            else
            {
                StillPatrol();              // if the player is not telegraphed as a threat, the NPC still patrols
            }
        }

        // Runs even when the player was just spotted, so the NPC keeps its patrol heading for that
        // one frame.
        _moveDirection.y = 0;
        Quaternion rotation = Quaternion.LookRotation(_moveDirection);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, _rotateVelocity * Time.deltaTime);

        transform.Translate(Vector3.forward * _inversion * _speed * Time.deltaTime);
    }

    // looks for a new patrol direction once the NPC reaches the previous one
    private void StillPatrol()
    {
        if (Vector3.Distance(_patrolDirection, transform.position) <= 2)
            PatrolPointSearch();
        else
            _moveDirection = _patrolDirection - transform.position;
    }

    // sorts thorugh all patrol points available and assigns a random new one to move towards
    private void PatrolPointSearch()
    {
        Vector3 closest = _patrolDirection;

        LayerMask levelMask = 1 << 8;
        levelMask = ~levelMask;

        for (int i = 0; i < _patrolPoints.Length; i++)
        {
            float sphereDistance = Vector3.Distance(_patrolPoints[i].transform.position, transform.position);
            Vector3 direction = Vector3.Normalize(_patrolPoints[i].transform.position - transform.position);
            
            // it raycasts from the NPC towards the patrol point to determine if another one is select
            if (!Physics.Raycast(transform.position, direction, sphereDistance, levelMask) && _patrolPoints[i].transform.position != _patrolDirection)
            {
                _patrolPoint.Add(_patrolPoints[i]);
            }

        }

        // Only new points are listed; with none in sight the NPC keeps its target.
        while (closest == _patrolDirection && _patrolPoint.Count > 0)
        {
            closest = _patrolPoint[Random.Range(0, _patrolPoint.Count)].transform.position;
        }
        

        _patrolPoint.Clear();

        _patrolDirection = closest;
    }

    // the NPC will hit the player with its natural weapons (hands, claws...) until either it or the player dies
    private void MeleeAttack()
    {
        // The NPC only leaves melee at the start of an attack cycle (normalized time at most
        // 0.05), so a swing in progress is never cut short.
        if (_player != null && Vector3.Distance(_player.transform.position, transform.position) > _attackDistance && animation[_attackAnimation].normalizedTime<=0.05f)
        {
            _enemyBehaviour = EnemyBehaviours.walk;         // if the player distances enough, enters into walk mode until it detects the player again
        }
        else
        {
            if (_player == null)            // if the player is null, the NPC enters into idle mode
            {
                _enemyBehaviour = EnemyBehaviours.idle;
            }
            else
            {
                animation.Play(_attackAnimation);

                // in order to apply the melee attack damage the animation must be played at least halfway
                if (animation[_attackAnimation].normalizedTime >= 0.5f && animation[_attackAnimation].normalizedTime >= 0.6f && !_damageDealed)
                {
                    // if the player is still within reach, it gets damaged
                    if (Vector3.Distance(_player.transform.position, transform.position) <= _attackDistance)            
                    {
                        _player.SendMessage("ApplyDamage", _attackDamage);
                    }

                    _damageDealed = true;
                }
                else if (animation[_attackAnimation].normalizedTime >= 1 && _damageDealed)
                {
                    // the attack ends if the normalized time of the animation is at its ending
                    animation[_attackAnimation].normalizedTime = 0;
                    _damageDealed = false;
                }
            }
        }
    }

    // the NPC will throw projectiles or perform hitscan attacks with the help of its weapon
    private void DistanceAttack()
    {
        // Out of range or empty: the weapon is released unless a reload is under way, in which
        // case Shoot(true) keeps driving the reload timer until it finishes.
        if ((_player != null && Vector3.Distance(_player.transform.position, transform.position) > _rangedAttackDistance) || _enemyWeapon._status== WeaponStatus.empty)
        {
            if (!_enemyWeapon._isReloading)
            {
                _enemyWeapon.Shoot(false);
                _enemyBehaviour = EnemyBehaviours.walk;     // back to walk mode if the player escapes range or the NPC's weapon runs out of ammo
            }
            else
            {
                _enemyWeapon.Shoot(true);
            }
        }
        else if (_player == null)           // if the player is null, it enters into idle mode and stops shooting
        {
            _enemyWeapon.Shoot(false);
            _enemyBehaviour = EnemyBehaviours.idle;
        }
        else
        {
            _moveDirection = _player.transform.position - transform.position;

            _moveDirection.y = 0;

            // the NPC turns and face the player
            Quaternion rotation = Quaternion.LookRotation(_moveDirection);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, _rotateVelocity * Time.deltaTime);

            // it sends a message to its weapons, specifying the shooting direction
            gameObject.BroadcastMessage("ShootAngle", _moveDirection);

            // if the weapon is reloading we don't need to update the shooting time because we don't want it to aim or shoot at the player
            if (_enemyWeapon._status != WeaponStatus.reloading)
            {
                _shootingTime += Time.deltaTime;
            }
           
            // if the NPC has been shooting or aiming for "_firingTime" seconds....
            if (_shootingTime >= _firingTime)
            {

                // ...it switches between shooting and aiming and resets the time and..
                if (_isAimingOrShooting)
                    _isAimingOrShooting = false;
                else
                    _isAimingOrShooting = true;

                _shootingTime = 0;
            }

            // ...it shoots or aims accordingly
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

    // sets up the blend mode, weight and layer of the hit animation
    private void SetUpAnimation()
    {
        // Layer 10 with additive blending lets the hit reaction play over walk or attack without
        // replacing them; InitializeHitAnimation later sets the layer to 2.
        animation[_hitAnimation].blendMode = AnimationBlendMode.Additive;
        animation[_hitAnimation].weight = 1.0f;
        animation[_hitAnimation].layer = 10;
    }
}
