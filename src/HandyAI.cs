using UnityEngine;
using System.Collections;

/// <summary>
/// Melee enemy that shoots
/// </summary>
public class HandyAI : CharacterLife
{
	/// <summary>
	/// properties of enemy's weapon
	/// </summary>
	public EnemyWeaponProperties _enemyWeapon;
	/// <summary>
	/// The ranged attack distance
	/// </summary>
	public float _rangedAttackDistance;
	/// <summary>
	/// The melee attack distance
	/// </summary>
	public float _attackDistance;
	/// <summary>
	/// The attack damage.
	/// </summary>
	public float _attackDamage;
	/// <summary>
	/// The speed
	/// </summary>
	public float _speed;
	/// <summary>
	/// The rotate velocity
	/// </summary>
	public float _rotateVelocity = 0;
	/// <summary>
	/// The time that enemy shoots
	/// </summary>
	public float _firingTime = 0;
	/// <summary>
	/// If is true, moving backwards
	/// </summary>
	public bool _inverted;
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
	/// The player's transform
	/// </summary>
	GameObject _player;
	/// <summary>
	/// enemy's move direction
	/// </summary>
	Vector3 _moveDirection;
	/// <summary>
	/// The inversion will multiply the speed trim 
	/// so it can change the enemy's reproduction orientation
	/// </summary>
	int _inversion;
	/// <summary>
	/// This stores the firing time and check
	/// if has trespassed the firing time to stop shooting
	/// </summary>
	float _shootingTime;
	/// <summary>
	// Stores if the enemy is aiming or shooting
	/// </summary>
	bool _isAimingOrShooting;
	/// <summary>
	// Stores if the enemy has dealed damage
	/// </summary>
	bool _damageDealed;
	
	// Use this for initialization
	void Start ()
	{
		SetUpAnimation();
		_rules = FindObjectOfType(typeof(GameRules)) as GameRules;
		_spawner = FindObjectOfType(typeof(EnemySpawner)) as EnemySpawner;
		//Determinate if inverted or not and set it
		//to inversion in variable that multiply speed trim
		if (_inverted) _inversion = -1;
		else _inversion = 1;
		//Search the player
		_player = GameObject.FindWithTag("Player");
		//Initialize Hit animation
		InitializeHitAnimation();
		//Coroutine AI normal speed
		StartCoroutine("AI");
	}
	
	/// <summary>
	/// Coroutine that manage AI
	/// </summary>
	IEnumerator AI()
	{
		// The loop runs once per frame until _life reaches zero or below. After that nothing here
		// drives the enemy any more.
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
				MeleeAttack();
				break;
			case EnemyBehaviours.rangedattack:
				DistanceAttack();
				break;
			}
			//Like fixed update, but unlimited so you can use methods
			//to go smoothly
			yield return null;
		}
	}
	
	/// <summary>
	//Approach to the player following him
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
			//If player enter in ranged attack radius,
			//enemy will stop and shoot at him
			if (Vector3.Distance(_player.transform.position, transform.position) <= _rangedAttackDistance
				&& Vector3.Distance(_player.transform.position, transform.position) > _attackDistance
				&& _enemyWeapon._status != WeaponStatus.empty)
			{
				// Ranged attack is chosen only between _attackDistance and _rangedAttackDistance,
				// and only while the weapon is not empty. If _rangedAttackDistance is not larger
				// than _attackDistance, this branch can never be taken.
				_enemyBehaviour = EnemyBehaviours.rangedattack;
			}
			else if(Vector3.Distance(_player.transform.position, transform.position) <= _attackDistance) 
			{
				//Change behaviour to Attack
				_enemyBehaviour = EnemyBehaviours.attack;
			}
			else
			{
				//If not go to player position
				//Move enemy direction to player position, delete y axis
				//to the direction cant fly or can't go in y axis
				_moveDirection = (_player.transform.position - transform.position);
				// Dropping y keeps the facing on the horizontal plane when the player is higher or
				// lower than the enemy.
				_moveDirection.y = 0;
				//smooth rotation
				Quaternion rotation = Quaternion.LookRotation(_moveDirection);
				// The Slerp factor is _rotateVelocity times the frame time. With the default 0 the
				// enemy never turns toward its target.
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, _rotateVelocity * Time.deltaTime);
				//multiply move speed per speed trim
				transform.Translate (Vector3.forward * _inversion * _speed * Time.deltaTime);
			}
		}
	}
	
	/// <summary>
	/// Approach to the player following him
	/// until it is near and hit him
	/// </summary>
	void MeleeAttack()
	{
		//if player have escaped and the enemy has stopped playing, the player goes Walk behaviour
		if (_player && Vector3.Distance(_player.transform.position, transform.position) > _attackDistance 
			&& animation[_attackAnimation].normalizedTime <= 0.05f)
		{
			// Leaving melee waits until normalizedTime is back near the start. A swing already
			// under way is played out before the enemy walks again.
			_enemyBehaviour = EnemyBehaviours.walk;
		}
		else if(!_player)
		{
			_enemyBehaviour = EnemyBehaviours.idle;
		}
		else
		{
			//Play animation and call methods
			animation.Play(_attackAnimation);
			//if player is in the distance hit him
			if (animation[_attackAnimation].normalizedTime >= 0.5f
				&& animation[_attackAnimation].normalizedTime >= 0.6f
				&& !_damageDealed)
			{
				// The hit lands once normalizedTime passes 0.6, since the 0.5 test is always met
				// by then. Distance is checked again at that moment, so a player who stepped out
				// of range takes no damage. The flag is set either way, so each swing hits at most
				// once.
				if (Vector3.Distance(_player.transform.position, transform.position) <= _attackDistance)
				{
					_player.SendMessage("ApplyDamage", _attackDamage);
				}
				_damageDealed = true;
			}
			//if it has hitted, let him to hit again
			else if (animation[_attackAnimation].normalizedTime >= 1 && _damageDealed)
			{
				// Rewinding to 0 starts the next swing. It also lets the 0.05 exit check in the
				// first branch pass.
				animation[_attackAnimation].normalizedTime = 0;
				_damageDealed = false;
			}
		}
	}
	
	/// <summary>
	/// Shoot in the player direction
	/// </summary>
	void DistanceAttack()
	{
		//if player have escaped and the enemy has stopped playing, the player goes Walk behaviour
		if ((_player && Vector3.Distance(_player.transform.position, transform.position) > _rangedAttackDistance)
		    || _enemyWeapon._status == WeaponStatus.empty)
		{
			//enemy will reload before going walk behaviour
			if (!_enemyWeapon._isReloading)
			{
				// Firing stops before switching to walk. While the weapon is still reloading, the
				// enemy stays in this state and keeps calling Shoot(true) every frame.
				_enemyWeapon.Shoot(false);
				_enemyBehaviour = EnemyBehaviours.walk;
			}
			else
			{
				_enemyWeapon.Shoot(true);
			}
		}
		else if(!_player)
		{
			//stop shooting
			_enemyWeapon.Shoot(false);
			_enemyBehaviour = EnemyBehaviours.idle;
		}
		else
		{
			//Move enemy direction to player position, delete y axis
			//to the direction cant fly or can't go in y axis
			_moveDirection = (_player.transform.position - transform.position);
			_moveDirection.y = 0;
			//smooth rotation
			Quaternion rotation = Quaternion.LookRotation(_moveDirection);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, _rotateVelocity * Time.deltaTime);
			//Send message of turrets to angle and rotate with the character
			gameObject.BroadcastMessage("ShootAngle", _moveDirection);
			//count shoot time if it is reloading, shoot time is stoped to count
			if (_enemyWeapon._status != WeaponStatus.reloading)
			{
				// The timer is frozen during reloading, so time spent reloading does not count
				// toward the current burst or pause.
				_shootingTime += Time.deltaTime;
			}
			//Shoot again and save shoot time
			if (_shootingTime >= _firingTime) 
			{
				//Check if it is aiming or shooting to change activateShoot animation state 
				//and shoot again with that state variable
				if (_isAimingOrShooting)
				{
					// The state toggles every _firingTime seconds. For example, with _firingTime 2
					// the enemy fires for 2 s, then holds fire for 2 s, and so on. The state
					// starts false, so the first period is a pause.
					_isAimingOrShooting = false;
				}
				else
				{
					_isAimingOrShooting = true;
				}
				//Reinitialize the shooting time to cont again
				_shootingTime = 0;
			}
			//Shoot continously with the shoot variable state
			//if shoot time is greater than firing time,
			//enemy will stop shooting, until firing time 
			//is greater than shoot time
			if(_shootingTime <= _firingTime && _isAimingOrShooting)
			{
				_enemyWeapon.Shoot(true);
			}
			else
			{
				_enemyWeapon.Shoot(false);
			}
		}
	}
	
	/// <summary>
	/// Setup animations
	/// </summary>
	void SetUpAnimation()
	{
		// The hit animation is additive on layer 10, above the layers the walk, idle and attack
		// clips play on by default. It blends on top of whatever is playing instead of replacing
		// it.
		animation[_hitAnimation].blendMode = AnimationBlendMode.Additive;
		animation[_hitAnimation].weight = 1f;
		animation[_hitAnimation].layer = 10; 
		
	}
}
