/*
 * Drives a melee enemy that walks toward the object tagged Player and attacks once it is within
 * _attackDistance. Start sets up clips and launches the AI coroutine, which runs Move or Attack
 * each frame according to _enemyBehaviour until the inherited _life reaches zero. Move and Attack
 * switch that shared state between walk, attack and idle.
 */
using UnityEngine;
using System.Collections;

public class DumbAI : CharacterLife 
{
	
	public float _attackDistance;
	public float _attackDamage;
	public float _speed;
	public float _rotateVelocity;
	public bool _inverted;
	public string _idleAnimation;
	public string _walkAnimation;
	public string _attackAnimation;
	
	private GameObject _player;
	private Vector3 _moveDirection;
	private bool _damageDealed;
	private int _inversion;
	
	void Start ()
	{
		_rules = FindObjectOfType(typeof(GameRules)) as GameRules;
		_spawner = FindObjectOfType(typeof(EnemySpawner)) as EnemySpawner;
		SetUpAnimation();
		// _inversion multiplies the forward step, so -1 makes the enemy back away while still
		// facing the player.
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
		StartCoroutine("AI");
	}
	
	IEnumerator AI()
	{
		while(_life > 0)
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
		if (!_player)
		{
			_enemyBehaviour = EnemyBehaviours.idle;
		}
		else if (Vector3.Distance(_player.transform.position, transform.position) > _attackDistance && animation[_attackAnimation].normalizedTime <= 0.1f)
		{
			_enemyBehaviour = EnemyBehaviours.walk;
		}
		else
		{
			animation.Play(_attackAnimation); 
			// _damageDealed keeps this to one hit per attack cycle, and range is rechecked so a
			// player who stepped away takes no damage.
			if (animation[_attackAnimation].normalizedTime >= 0.50f && animation[_attackAnimation].normalizedTime >= 0.60f && !_damageDealed)	
			{
				if(Vector3.Distance(_player.transform.position, transform.position) <= _attackDistance)
				{
					_player.SendMessage("ApplyDamage", _attackDamage, SendMessageOptions.DontRequireReceiver);
				}
				_damageDealed = true;
	
			}
			else if (animation[_attackAnimation].normalizedTime >= 1 && _damageDealed)
			{				
				// Rewinding the clip and clearing the flag lets the next cycle hit again.
				animation[_attackAnimation].normalizedTime = 0;	
				_damageDealed = false;
			}
		}
	}
	
	void Move()
	{
		animation.Play(_walkAnimation);
		if (!_player)
		{
			_enemyBehaviour = EnemyBehaviours.idle;
		}
		else if(Vector3.Distance(_player.transform.position, transform.position) <= _attackDistance)
		{
			_enemyBehaviour = EnemyBehaviours.attack;
		}
		else
		{
			_moveDirection = _player.transform.position - transform.position;
			// Zeroing y keeps the turn about the vertical axis only.
			_moveDirection.y = 0;
			Quaternion rotation = Quaternion.LookRotation(_moveDirection);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, _rotateVelocity * Time.deltaTime);
			// With _speed 2 and a frame of 0.02 s, the enemy moves 0.04 units along its local
			// forward axis.
			transform.Translate(Vector3.forward * _inversion * _speed*Time.deltaTime);
		}
	}
	
	void SetUpAnimation()
	{
		animation[_walkAnimation].wrapMode = WrapMode.Loop;
		animation[_hitAnimation].wrapMode = WrapMode.Once;
		animation[_hitAnimation].blendMode = AnimationBlendMode.Additive;
		animation[_hitAnimation].weight = 1.0f;
		// The additive hit clip on a high layer plays over the walk or attack clip rather than
		// replacing it.
		animation[_hitAnimation].layer = 10;
		animation[_deathAnimation].wrapMode = WrapMode.ClampForever;
		animation[_attackAnimation].wrapMode = WrapMode.Loop;		
		animation[_idleAnimation].wrapMode = WrapMode.Loop;	
	}
		
}
