using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Horde enemy without patrol or shooting; it walks between waypoints toward the player, chases on
/// sight and attacks in melee.
/// </summary>
public class HordeAIold : CharacterLife
{
    //Behavior settings
    public float _attackDistance; //The distance the enemy would decide to melee attack to the player
    public float _attackDamage; //The damage dealed in melee attack
    public float _speed; //The speed
	public float _chaseDistance; //The distance the enemy would decide to chase the player if the player is near
    public float _rotateVelocity; //The time to reach the desired angle of rotation
    public bool _inverted; //Sets the object to walk backwards
    public string _idleAnimation; //The idle animation name
    public string _walkAnimation; //The walking animation name
    public string _attackAnimation; //The attack animation name

	public Vector3 _transformOffset = Vector3.up; //How high is the vector start from the transform position
    
    //Player GameObject
    private GameObject _player;

    //Waypoint system
    private GameObject[] _pathPoints; //The path points where to move
    private Vector3 _moveDirection; //Where is the next waypoint
    private Vector3 _pointDirection; //Where is the next waypoint

    //Reference stuff
    private int _inversion; //Sets the object to walk backwards
    private bool _isNearThePlayer; //Check if the character has seen the player once
    private bool _damageDealed; //Checks if the damage of the melee attack was dealed
    private bool _isChasingPlayer; //Check if is near the player, so patrol is now is to follow the player

    //Checks if the enemy is near to the player
	private List<GameObject> _waypoint; //The points nearest to the player	

    void Start()
    {
        _rules = FindObjectOfType(typeof(GameRules)) as GameRules;
        _spawner = FindObjectOfType(typeof(EnemySpawner)) as EnemySpawner;

        // Must run before any clip plays, so walking, idle and attack loop and the hit clip blends
        // over them on layer 10.
        SetUpAnimation();
        _waypoint = new List<GameObject>();
        _pathPoints = GameObject.FindGameObjectsWithTag("Waypoint");

        if (_inverted)
        {
            _inversion = -1;
        }
        else
        {
            _inversion = 1;
        }

        _player = GameObject.FindWithTag("Player");
        _enemyBehaviour = EnemyBehaviours.walk;

        InitializeHitAnimation();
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
                    Attack();
                    break;
            }

            yield return null;
        }
    }

    void Attack()
    {
        // The enemy only breaks off near the start of the clip, within the first 10%, so a swing
        // in progress finishes.
        if (_player && Vector3.Distance(_player.transform.position, transform.position) > _attackDistance && animation[_attackAnimation].normalizedTime <= .1f)
        {
            _enemyBehaviour = EnemyBehaviours.walk;
        }
        else if (!_player)
        {
            _enemyBehaviour = EnemyBehaviours.idle;
        }
        else
        {
            animation.Play(_attackAnimation);

            // Damage is applied once per swing after 60% of the clip and only if the player is
            // still in range; a missing ApplyDamage receiver is ignored.
            if (animation[_attackAnimation].normalizedTime >= 0.5f && animation[_attackAnimation].normalizedTime >= 0.6f  && !_damageDealed)
            {
                if (Vector3.Distance(_player.transform.position, transform.position) <= _attackDistance)
                {
                    _player.SendMessage("ApplyDamage", _attackDamage, SendMessageOptions.DontRequireReceiver);
                }

                _damageDealed = true;
            }
            else if (animation[_attackAnimation].normalizedTime >= 1f && _damageDealed)
            {
                // Manual rewind of the looping clip rearms damage for the next swing.
                animation[_attackAnimation].normalizedTime = 0f;
                _damageDealed = false;
            }
        }
    }

    void Move()
    {
        animation.Play(_walkAnimation);

        if(!_player)
        {
            _enemyBehaviour = EnemyBehaviours.idle;
        }
        else if (Vector3.Distance(_player.transform.position, transform.position) <= _attackDistance)
        {
            _enemyBehaviour = EnemyBehaviours.attack;
        }
        else
        {
            int terrainLayer = 1 << 8;
            int walkable = ~terrainLayer;

			if (Vector3.Distance(_player.transform.position, transform.position) <= _chaseDistance)
            {
                _isNearThePlayer = true;
                RaycastHit hit;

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

                // Leaving chase range after being near, so the enemy retargets the waypoint
                // nearest the player once.
                if (_isNearThePlayer)
                {
                    WaypointCharacterSearch();
                    _isNearThePlayer = false;
				}
			}
			
            if (_isChasingPlayer)
            {
                _moveDirection = _player.transform.position - transform.position;
            }
            else
            {
                // A 1 unit arrival radius, tighter than the 2 units used by SmartAI.
                if (Vector3.Distance(_pointDirection, transform.position) <= 1f )
                {
				    WaypointCharacterSearch ();
                }
                else
                {
                    _moveDirection = _pointDirection - transform.position;
                }
            }
			
            _moveDirection.y = 0;
            Quaternion rotation = Quaternion.LookRotation(_moveDirection);

            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, _rotateVelocity * Time.deltaTime);
            transform.Translate(Vector3.forward * _inversion * _speed * Time.deltaTime);
        }
    }

	/// <summary>
	/// Chooses the visible waypoint nearest the player, excluding the current target; with none
	/// visible the target becomes the world origin.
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
		
		_waypoint.Clear();
        _pointDirection = direction;
	}

    /// <summary>
    /// The attack clip loops, so Attack must reset normalizedTime itself to detect each new swing.
    /// </summary>
    void SetUpAnimation ()
    {
        animation[_walkAnimation].wrapMode = WrapMode.Loop;
        animation[_hitAnimation].wrapMode = WrapMode.Once;
        animation[_hitAnimation].blendMode = AnimationBlendMode.Additive;
        animation[_hitAnimation].weight = 1f;
        animation[_hitAnimation].layer = 10;
        animation[_deathAnimation].wrapMode = WrapMode.ClampForever;
        animation[_attackAnimation].wrapMode = WrapMode.Loop;
        animation[_idleAnimation].wrapMode = WrapMode.Loop;
    }
}
