/*
 * Runs one weapon as a three-state machine of normal, reloading and empty, advanced by Shoot,
 * which the player's weapon controller calls every frame. Reloadable weapons count bullets in the
 * current clip and spend a clip per reload; non-reloadable ones spend _numberClips directly, one
 * per shot. Start loads owned status, clip count and upgraded stats from PreviewLabs.PlayerPrefs
 * keys built from _weaponID. Firing turns on a particle emitter, casts rays or spawns projectile
 * objects, with the ray direction supplied through ShootAngle.
 */
using UnityEngine;

public class WeaponProperties : MonoBehaviour
{
	public WeaponStatus _status;
	public WeaponHoldTypes _holdType;
	public AudioClip _fireShotClip;
	public AudioClip _reloadClip;
	public AudioClip _emptyClip;
	public GameObject _projectile;
	public GameObject _player;
	public bool _owned;
	public bool _renderEnabled;
	public bool _isReloadable;
	public bool _isParticleOriented;
	public bool _isRaycastBased;
	public int _weaponID;
	public int _numberBullets;
	public int _bulletsPerClip;
	public int _numberClips;
	public int _damage;
	public int _shells=1;
	public float _projectileVelocity;
	public float _fireRate=0.1f;
	public float _reloadVelocity=2.5f;
	public string _shootAnimationName;
	public string _reloadAnimationName;
	public Vector3 _weaponAccuracy;
	Vector3 _shootDirection;
	GameObject _muzzleFlash;
	GameObject _shootPosition;
	float _shootTime;
	float _reloadTime;
	
	// Use this for initialization
	void Start ()
	{
		_shootPosition=GameObject.FindWithTag("Shootpoint");
		_player=GameObject.FindWithTag("Player");
		_muzzleFlash=GameObject.FindWithTag("Muzzleflash");
		if(!_isReloadable)
		{
			// -1 marks a weapon with no clip size; its shots are counted in _numberClips instead.
			_bulletsPerClip=-1;					
		}
		else
		{
			_numberBullets=_bulletsPerClip;		
		}
		
		_numberClips=PreviewLabs.PlayerPrefs.GetInt("Weapon"+_weaponID+"Clips");
		_owned=PreviewLabs.PlayerPrefs.GetBool("Weapon"+_weaponID+"IsOwned");
		// Saved damage, fire rate and reload speed replace the inspector values only once the
		// weapon has an upgrade level above zero.
		if(PreviewLabs.PlayerPrefs.GetInt("Weapon"+_weaponID+"UpgradeLevel") >0)
		{
			_damage=PreviewLabs.PlayerPrefs.GetInt("Weapon"+_weaponID+"Damage");
			_fireRate=PreviewLabs.PlayerPrefs.GetFloat("Weapon"+_weaponID+"FireRate");
			_reloadVelocity=PreviewLabs.PlayerPrefs.GetFloat("Weapon"+_weaponID+"ReloadSpeed");
		}
		_shootTime=Time.time;		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(_renderEnabled)
		renderer.enabled=true;
		else
		renderer.enabled=false;
	}
	
	/// <summary>
	/// Called every frame; isShooting only matters in the normal state, while reloading and empty
	/// advance on time and clips alone.
	/// </summary>
	public void Shoot(bool isShooting)
	{
		// A particle weapon stops emitting while it reloads or is empty.
		if(_isParticleOriented && _status!=WeaponStatus.normal)
		{
			particleEmitter.emit=false;
		}
		switch(_status)
		{
		case WeaponStatus.normal:
			Shooting(isShooting);
		break;
		case WeaponStatus.reloading:
			Reloading();
		break;
		case WeaponStatus.empty:
			Empty();
		break;
		}
	}
	
	public void ShootAngle(Vector3 shootDirection)
	{
		_shootDirection=shootDirection;
	}
	
	void Shooting(bool isShooting)
	{
		
		// _shootTime gates the fire rate: with _fireRate 0.1, a shot at time 5.0 blocks the next
		// until 5.1.
		if(Time.time >= _shootTime && isShooting)
		{
			ShootProyectile();
			if(_isReloadable)
			{
				_numberBullets--;
				// With 30 bullets per clip and 2 clips, the 30th shot starts a reload of
				// _reloadVelocity seconds, after which Reloading leaves 1 clip and 30 bullets.
				if(_numberBullets ==0)
				{
					if(_numberClips ==0)
					{
						_status=WeaponStatus.empty;
					}
					else
					{
						if(_reloadAnimationName!=string.Empty)
						{
							_player.animation.Play(_reloadAnimationName);
						}
						_reloadTime=Time.time+_reloadVelocity;
						_status=WeaponStatus.reloading;
					}
				}
				else
				{
					_shootTime=Time.time+_fireRate;					
				}
			}
			else
			{
				_numberClips--;
				_shootTime=Time.time+_fireRate;
				if(_numberClips <=0)
				{
					_status=WeaponStatus.empty;
				}
			}
		}
		else if(!isShooting && _isParticleOriented)
		{
			particleEmitter.emit=false;
		}
	}
	
	void Reloading()
	{
		// A clip is spent only when the timer ends, and the bullet count is refilled to a full
		// clip rather than topped up.
		if(Time.time>=_reloadTime)
		{
			_numberClips--;
			_numberBullets=_bulletsPerClip;			
			_status=WeaponStatus.normal;
		}
	}
	
	/// <summary>
	/// Reloads early when asked, if not already reloading and a clip remains; bullets left in the
	/// current clip are lost, since Reloading resets the count to _bulletsPerClip.
	/// </summary>
	public void PrematureReload(bool isReloading)
	{
		if(isReloading && _status!=WeaponStatus.reloading && _numberClips >0)
		{
			_player.animation.Play(_reloadAnimationName);
			_reloadTime=Time.time+_reloadVelocity;
			_status=WeaponStatus.reloading;
		}
	}
	
	/// <summary>
	/// Leaves the empty state by starting a reload, without an animation, once clips are available;
	/// a weapon with no clips stays empty.
	/// </summary>
	void Empty()
	{
		if(_numberClips >0)
		{
			_reloadTime=Time.time+_reloadVelocity;
			_status=WeaponStatus.reloading;
		}
	}
	
	void ShootProyectile()
	{
		if(_muzzleFlash)
		{
			_muzzleFlash.GetComponent<MuzzleFlash>()._enabled=true;
			// Fast weapons shorten the flash to one fire interval; slower ones keep the flash's
			// own duration.
			if(_fireRate <0.2f)
			{
				_muzzleFlash.GetComponent<MuzzleFlash>()._duration=_fireRate;
			}
			_muzzleFlash.transform.localEulerAngles=new Vector3(270.0f,0.0f,Random.Range(0,360));			
		}
		
		if(_shootAnimationName!=string.Empty)
		{
			_player.animation.Play(_shootAnimationName);
		}
		
		// Particle weapons keep emitting until Shooting is called with false, or a reload or empty state
		// begins.
		if(_isParticleOriented)
		{
			particleEmitter.emit=true;
			if(audio &&_fireShotClip)
			{
				audio.PlayOneShot(_fireShotClip);
			}	
		}
		else
		{
			for (int i=0;i<_shells;i++) {
				if(_isRaycastBased)
				{
					
					RaycastHit hit;
					// Mask of every layer except layer 9.
					int targetmasks=~(1<<9);
					// Each shell casts the same ray from the shoot point along _shootDirection, so
					// a hit target receives ApplyDamage once per shell.
					if(Physics.Raycast(_shootPosition.transform.position,_shootDirection,out hit,Mathf.Infinity,targetmasks))
					{
						hit.collider.gameObject.SendMessage("ApplyDamage",_damage,SendMessageOptions.DontRequireReceiver);
					}
				}
				else
				{
					// Random offset of up to the accuracy value on each axis, added to the impulse
					// along the shoot point's local up.
					Vector3 shootDir=new Vector3(Random.Range(-_weaponAccuracy.x,_weaponAccuracy.x),
					                             Random.Range(-_weaponAccuracy.y,_weaponAccuracy.y),
					                             Random.Range(-_weaponAccuracy.z,_weaponAccuracy.z));
					
					GameObject proyectile=Instantiate(_projectile,_shootPosition.transform.position,_shootPosition.transform.rotation) as GameObject;
					proyectile.rigidbody.AddRelativeForce(Vector3.up*_projectileVelocity+shootDir,ForceMode.Impulse);
					proyectile.GetComponent<Proyectile>()._damage=_damage;
				}
			}
			// The shot sound plays once per call, not once per shell.
			if(audio &&_fireShotClip)
			{
				audio.PlayOneShot(_fireShotClip);
			}	
		}
	}
	
}
