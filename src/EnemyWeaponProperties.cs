using UnityEngine;

// it devines the weapon used by the NPC enemy and its behaviour
public class EnemyWeaponProperties : MonoBehaviour
{
    public WeaponStatus _status;                    // NPC's weapon status
    public WeaponHoldTypes _holdType;               // the parent of the weapon that will hold it and render it
    public AudioClip _fireShotClip;                 // audio clip played when the NPC fires its weapon
    public AudioClip _reloadClip;                   // audio clip played when the NPC reloads its weapon
    public AudioClip _emptyClip;                    // audio clip played when the NPC's weapon runs out of ammo
    public GameObject _projectile;                  // projectile the NPC's weapon will shoot
    public GameObject _shootPosition;               // point from which projectiles are instantiated
    public GameObject _muzzleFlash;                 // bullet effect upon shooting a projectile
    public GameObject _player;                      // player object
    public bool _isReloading;                       // flag that inidicates if the NPC is reloading its weapon
    public bool _renderEnabled;                     // flag that indicates if the weapon will be rendered (not really used in our project)
    public bool _isReloadable;                      // flag that indicates if the weapon has clips or just bullets
    public bool _isParticleOriented;                // flag that indicates if the projectiles will be particles
    public bool _isRaycastBased;                    // flag that indicates if the projectiles will be spawned or if the NPC's weapon casts a raytrace
    public int _shells = 1;                         // amount of shells per shot
    public int _numberBullets;                      // clip bullets
    public int _bulletsPerClip;                     // total ammount of bullets per clip
    public int _numberClips;                        // amount of clips the NPC's weapon has
    public int _damage;                             // amount of damage per projectile shot or shell
    public float _projectileVelocity;               // velocity at which the projectiles will move
    public float _fireRate = 0.1f;                  // amount of time needed between shots
    public float _reloadVelocity = 2.5f;            // amount of time needed for the weapon to reload
    public string _shootAnimationName;              // name of the animation played when shooting
    public string _reloadAnimationName;             // name of the animation played when reloading
    public Vector3 _weaponAccuracy;                 // weapon area of missing shots
    private Vector3 _shootDirection;
    private float _shootTime;
    private float _reloadTime;

    // Use this for initialization
    void Start()
    {
        if (!_isReloadable)
        {
            // Non-reloadable weapons count shots with _numberClips instead; -1 marks the clip as
            // unused.
            _bulletsPerClip = -1;
        }
        else
        {
            _numberBullets = _bulletsPerClip;
        }

        // Allows a shot on the first call.
        _shootTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (renderer)
        {
            if (_renderEnabled)
            {
                renderer.enabled = true;
            }
            else
            {
                renderer.enabled = false;
            }
        }
    }

    // main method that defines the shooting actions when the NPC's trying to attack
    public void Shoot(bool isShooting)
    {
        // a particle weapon stops emitting while it reloads or is empty
        if (_isParticleOriented && _status != WeaponStatus.normal)
        {
            particleEmitter.emit = false;
        }

        switch (_status)
        {
            case WeaponStatus.normal:               // if the weapon still has ammo, it shoots
                Shooting(isShooting);
                break;
            case WeaponStatus.reloading:            // if the weapon has no bullets left, it starts reloading
                Reloading();
                break;
            case WeaponStatus.empty:                // if the weapon's empty there's nothing the NPC can do
                Empty();
                break;
        }
    }

    // determines the aiming direction in which projectiles will be instantiated
    public void ShootAngle(Vector3 shootDirection)
    {
        _shootDirection = shootDirection;
    }

    // the NPC will shoot as long as its weapon status is set to shooting and as long as the weapon has bullets in its clip
    void Shooting(bool isShooting)
    {
        // _shootTime gates the fire rate; with _fireRate 0.1 at most ten shots a second.
        if (Time.time >= _shootTime && isShooting)
        {
            ShootProyectile();

            if (_isReloadable)                   // if the weapon is reloadable is bullet is discounted from the current clip
            {
                _numberBullets--;

                // Only exactly zero triggers the check, so the bullet count must start positive.
                if (_numberBullets == 0)        // when the clip is out of ammo, it checks if there's any clips left
                {
                    if (_numberClips == 0)      // if not, the weapon is empty and the NPC must find a different weapon or move out
                    {
                        _status = WeaponStatus.empty;
                    }
                    else                        // if so, the NPC status is set to reloading and the shoot time is resetted
                    {
                        if (_reloadAnimationName != string.Empty)
                        {
                            _player.animation.Play(_reloadAnimationName);               // reload animation played
                        }
                        // With _reloadVelocity 2.5, the weapon is ready 2.5 s after the last
                        // bullet.
                        _reloadTime = Time.time + _reloadVelocity;
                        _status = WeaponStatus.reloading;
                    }
                }
                else
                {
                    // The fire-rate gap is set only between shots of a clip; after a reload
                    // _shootTime is already past, so the next shot fires at once.
                    _shootTime = Time.time + _fireRate;
                }
            }
            else                                // if the weapon is not reloadable's the ammo clip's what is discounted from the total
            {
                // Here each shot uses one _numberClips unit; the weapon empties when the count
                // reaches zero.
                _numberClips--;
                _shootTime = Time.time + _fireRate;

                if (_numberClips <= 0)
                {
                    _status = WeaponStatus.empty;
                }
            }

        }
        else if (!isShooting && _isParticleOriented)      // if the NPC decides to stop shooting the particle can be disabled
        {
            particleEmitter.emit = false;
        }
    }

    // it reloads the weapon until its time is over
    private void Reloading()
    {
        if (Time.time >= _reloadTime)       // it reloads the weapon, resets reloading time and update's back the weapon status and number of clips
        {
            _isReloading = false;
            // A clip is used up only when the reload completes.
            _numberClips--;
            _numberBullets = _bulletsPerClip;
            _status = WeaponStatus.normal;
        }
        else                                // if it's not, it starts reloading
        {
            _isReloading = true;
        }
    }

    // the enemy can also activate the premature reload
    public void PrematureReload(bool isReloading)
    {
        if (isReloading && _status != WeaponStatus.reloading && _numberClips > 0)                      // if the player press the reload button the the weapon will start to reload if it's not reloading already
        {
            _player.animation.Play(_reloadAnimationName);               // reload animation is played for the entire player
            _reloadTime = Time.time + _reloadVelocity;
            _status = WeaponStatus.reloading;
        }
    }

    // sets the weapon in empty status if its number of clip is equal to 0
    private void Empty()
    {
        // Another reload can leave the empty state only while clips remain.
        if (_numberClips > 0)
        {
            _status = WeaponStatus.reloading;
        }
    }

    // bullet instantiation position and rotation, multiple amounts if the weapon shoots shoots with different spread and audio effect
    private void ShootProyectile()
    {
        if (_muzzleFlash)
        {
            _muzzleFlash.GetComponent<MuzzleFlash>()._enabled = true;

            // Below 0.2 s the flash is shortened to the fire interval so flashes do not overlap
            // between shots.
            if (_fireRate < 0.2f)
            {
                _muzzleFlash.GetComponent<MuzzleFlash>()._duration = _fireRate;
            }

            _muzzleFlash.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
        }

        if (_shootAnimationName != string.Empty)
        {
            _player.animation.Play(_shootAnimationName);                                    // shoot animation played
        }

        if (_isParticleOriented)                    // if the weapon is particle oriented it's only enough to activate the emit boolean in its Paricle Emitter component
        {
            particleEmitter.emit = true;

            if (audio && _fireShotClip)
            {
                audio.PlayOneShot(_fireShotClip);                                           // fire shot effect played
            }
        }
        else
        {
            for (int i = 0; i < _shells; i++)                                               // if the weapon is not particle-oriented the NPC instantiates as many projectiles as it shoots
            {
                if (_isRaycastBased)                                    // if the weapon is raycast forward-based we cast a ray towards the point where the NPC is aiming
                {
                    RaycastHit hitInfo;

                    LayerMask levelMask = 1 << 8;
                    levelMask = ~levelMask;

                    // Hitscan aims along the last ShootAngle direction, unlimited range, skipping
                    // layer 8; anything hit without ApplyDamage is ignored.
                    if (Physics.Raycast(_shootPosition.transform.position, _shootDirection, out hitInfo, Mathf.Infinity, levelMask))         // if our ray collides with anything...
                    {
                        hitInfo.collider.gameObject.SendMessage("ApplyDamage", _damage, SendMessageOptions.DontRequireReceiver);            // ...the player takes damage if it's near it...
                    }
                }
                else                    // ...anyway the shot is forward
                {
                    // Each shell gets its own random offset in ±_weaponAccuracy per axis, added to
                    // the forward impulse.
                    Vector3 _shootDeviation = new Vector3(Random.Range(-_weaponAccuracy.x, _weaponAccuracy.x), Random.Range(-_weaponAccuracy.y, _weaponAccuracy.y), Random.Range(-_weaponAccuracy.z, _weaponAccuracy.z));        // spread is calculated randomly on the three world axes so it can be extended to a 3D environments
                    
                    GameObject shootProjectile = Instantiate(_projectile, _shootPosition.transform.position, _shootPosition.transform.rotation) as GameObject;                                      // instantiate projectile

                    // The force is relative to the shoot point's rotation, so forward means the
                    // muzzle's facing.
                    shootProjectile.rigidbody.AddRelativeForce(Vector3.forward * _projectileVelocity + _shootDeviation, ForceMode.Impulse);                      // project it forward with the deviation seed
                    shootProjectile.GetComponent<Proyectile>()._damage = _damage;                                                                                       // calculate its damage
                }   
            }

            if (audio && _fireShotClip)
            {
                audio.PlayOneShot(_fireShotClip);                                           // fire shot effect played
            }
        }
    }
}
