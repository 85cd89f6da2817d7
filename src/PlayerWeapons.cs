/*
 * Turns player input into weapon actions each frame: it holds the selected weapon, calls its Shoot
 * every frame so the weapon's firing and reload states keep advancing, and runs a melee attack
 * through an animation and a collider. On Android and iPhone input comes from an aim joystick and
 * GUI buttons, elsewhere from the Fire1 and Fire2 buttons. Weapons are cycled with wrap-around,
 * skipping ones not owned or out of ammunition, and the newly selected one is set to render.
 * GameManager supplies the paused and dead flags and stores weapon stats on request.
 */
using UnityEngine;
using System.Collections.Generic;
using PreviewLabs;

public class PlayerWeapons : MonoBehaviour
{
	
    public List<WeaponProperties> _weaponsEquipped;
	public WeaponProperties _weaponSelected;
	public ControlType _controlSheme;
	public Joystick _aimJoystick;
	public GUITexture _shootButton;
	public GUITexture _meleeButton;
	public Collider _meleeCollider;
	public string _meleeAnimationName="Melee Attack";
	/// <summary>
	/// Normalized clip times, x as start and y as end, between which the zone rule turns the melee
	/// collider on; for example (0.3, 0.6) enables it from 30% to 60% of the clip.
	/// </summary>
	public Vector2 _activateColliderTimeOnAnimation;
	/// <summary>
	/// Joystick deflection an aim axis must exceed, in either direction, before the topdown2 scheme
	/// fires.
	/// </summary>
	public float _shootSensitivy=0.5f;
	public int _weaponSelectedIndex;
	/// <summary>
	/// True selects the rule that keeps the melee collider on until 0.9 of the clip; false selects
	/// the zone rule from _activateColliderTimeOnAnimation.
	/// </summary>
	public bool _isTimeAnimationBasedOrZoneBased=true;
	GameManager _manager;
	bool _isAttacking;
	
	void Awake (){
		// Tagging this object lets WeaponProperties.Start find the shoot point by tag; Awake runs
		// before Start for objects present at load.
		tag="Shootpoint";		
		_manager=FindObjectOfType(typeof(GameManager)) as GameManager;
		_manager.TotalWeapons(_weaponsEquipped.Count);
	}
	
	// Use this for initialization
	void Start ()
	{
		// _weaponSelectedIndex must be a valid index into _weaponsEquipped here or this throws.
		_weaponSelected=_weaponsEquipped[_weaponSelectedIndex];
		MeleeAttackAnimSetup();
		_meleeCollider.enabled=false;
		_weaponSelected._renderEnabled=true;		
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		// Input is only read while the player lives, but an attack already under way keeps running
		// below.
		if(!_manager._isPlayerDead)
		{
			if(Application.platform ==RuntimePlatform.Android ||Application.platform ==RuntimePlatform.IPhonePlayer)
			{
				if(!_manager._isPaused)
				{
					switch(_controlSheme)
					{
					case ControlType.topdown1:
						TopDownScheme();			
					break;
					case ControlType.topdown2:
						TopDownScheme();			
					break;
					case ControlType.tps1:
						TPSScheme();
					break;
					case ControlType.tps2:
						TPSScheme();
					break;
					case ControlType.fps:
						FPSScheme();
					break;
					}
				}
			}
			else
			{
				// Shoot(false) is still sent every frame so a reloading or empty weapon can move
				// on to its next state.
				if(Input.GetButton("Fire1") &&!_manager._isPaused &&!_isAttacking)
				{
					_weaponSelected.Shoot(true);
				}
				else
				{
					_weaponSelected.Shoot(false);
				}
				if(Input.GetButtonDown("Fire2") && !_isAttacking)
				{
					_isAttacking=true;
				}
			}
		}
		
		if(_isAttacking)
		{
			MeleeAttack();
		}
	}
	/// <summary>
	/// True steps forward, false backward. Weapons not owned, or empty with no clips, are skipped;
	/// the loop also stops on returning to the start index, so if nothing else qualifies the
	/// starting weapon is reselected whatever its state. With three weapons, index 0, weapon 1 not
	/// owned and weapon 2 usable, a forward step lands on 2.
	/// </summary>
	public void SelectWeapon(bool selectPreviousOrNext)
	{
		int startIndex=_weaponSelectedIndex;
		if(selectPreviousOrNext)
		{
			do{
				 _weaponSelected=NextWeapon();
			}
			while(((_weaponSelected._status==WeaponStatus.empty && _weaponSelected._numberClips==0) ||!_weaponSelected._owned) && _weaponSelectedIndex!=startIndex);
			
		}
		else
		{
			do{
				 _weaponSelected=PreviousWeapon();
			}
			while(((_weaponSelected._status==WeaponStatus.empty && _weaponSelected._numberClips==0) ||!_weaponSelected._owned) && _weaponSelectedIndex!=startIndex);
		}
		_weaponSelected._renderEnabled=true;
	}
	
	/// <summary>
	/// Hides the current weapon, steps the index back with wrap-around (0 becomes Count-1) and
	/// shows the new one; the caller assigns the result to _weaponSelected so the next step hides
	/// it in turn.
	/// </summary>
	WeaponProperties PreviousWeapon()
	{
		_weaponSelected._renderEnabled=false;
		_weaponSelectedIndex--;
		if(_weaponSelectedIndex<0)
		{
			_weaponSelectedIndex=_weaponsEquipped.Count-1;
		}
		_weaponsEquipped[_weaponSelectedIndex]._renderEnabled=true;
		return _weaponsEquipped[_weaponSelectedIndex];
	}
	
	/// <summary>
	/// Same as PreviousWeapon in the other direction, with Count-1 wrapping to 0.
	/// </summary>
	WeaponProperties NextWeapon()
	{
		_weaponSelected._renderEnabled=false;
		_weaponSelectedIndex++;
		if(_weaponSelectedIndex>=_weaponsEquipped.Count)
		{
			_weaponSelectedIndex=0;
		}
		
		_weaponsEquipped[_weaponSelectedIndex]._renderEnabled=true;
		return _weaponsEquipped[_weaponSelectedIndex];
	}
	
	/// <summary>
	/// Shared by every touch scheme. topdown2 fires whenever either aim-joystick axis is past
	/// _shootSensitivy: with 0.5, a position of (0.3, -0.6) fires. The other schemes fire while a
	/// touch that began or is resting sits on the shoot button.
	/// </summary>
	void TopDownScheme()
	{
		if(_controlSheme ==ControlType.topdown2)
		{
			if(_aimJoystick.position.y >_shootSensitivy && !_isAttacking ||
				_aimJoystick.position.y <-_shootSensitivy && !_isAttacking ||
				_aimJoystick.position.x >_shootSensitivy &&!_isAttacking ||
				_aimJoystick.position.x <-_shootSensitivy && !_isAttacking)
			{
				_weaponSelected.Shoot(true);
			}
			else
			{
				_weaponSelected.Shoot(false);
			}
			if(Input.touchCount >0)
			{
				foreach(Touch t in Input.touches)
				{
					if(t.phase==TouchPhase.Began)
					{
						if(_meleeButton.HitTest(t.position) && !_isAttacking)
						{
							_isAttacking=true;
						}
					}
				}
			}
		}
		else
		{
			if(Input.touchCount >0)
			{
				foreach(Touch t in Input.touches)
				{
					// Shoot runs once per touch, so with two fingers down it is called twice in
					// the same frame.
					if((t.phase==TouchPhase.Stationary ||t.phase==TouchPhase.Began) && _shootButton.HitTest(t.position)&& !_isAttacking)
					{
						_weaponSelected.Shoot(true);
					}
					else
					{
						_weaponSelected.Shoot(false);
					}
					
					if(t.phase==TouchPhase.Began)
					{
						if(_meleeButton.HitTest(t.position) && !_isAttacking)
						{
							_isAttacking=true;
						}
					}
				}
			}
			else
			{
				// With no touches the weapon still gets Shoot(false) so its state keeps advancing.
				_weaponSelected.Shoot(false);
			}
		}
	}
	
	public void SaveWeaponStats()
	{
		for (int i=0;i<_weaponsEquipped.Count ;i++) {
			// Stats are stored by list position i, not by the weapon's _weaponID.
			_manager.SaveWeaponStats(i,_weaponsEquipped[i]._numberClips,_weaponsEquipped[i]._damage,_weaponsEquipped[i]._fireRate,_weaponsEquipped[i]._reloadVelocity,_weaponsEquipped[i]._owned);
		}
		print("saved");
	}
	
	/// <summary>
	/// Drives an attack in progress each frame. Under the zone rule the collider is on only while
	/// the clip's normalized time is strictly between x and y, and the attack ends once time
	/// reaches y. Under the time rule the collider stays on until time reaches 0.9, then the clip
	/// is rewound to 0 and the attack ends.
	/// </summary>
	void MeleeAttack()
	{
		_weaponSelected._player.animation.Play(_meleeAnimationName);
		_isAttacking=true;
		if(!_isTimeAnimationBasedOrZoneBased)
		{
			if(_weaponSelected._player.animation[_meleeAnimationName].normalizedTime >_activateColliderTimeOnAnimation.x 
				&& _weaponSelected._player.animation[_meleeAnimationName].normalizedTime <_activateColliderTimeOnAnimation.y)
			{
				_meleeCollider.enabled=true;
			}
			else
			{
				_meleeCollider.enabled=false;
				// The attack ends once the clip is past the zone.
				if(_weaponSelected._player.animation[_meleeAnimationName].normalizedTime >=_activateColliderTimeOnAnimation.y)
				{
					_isAttacking=false;
				}
			}
		}
		else
		{
			if(_weaponSelected._player.animation[_meleeAnimationName].normalizedTime >=0.9f)
			{
				_weaponSelected._player.animation[_meleeAnimationName].normalizedTime=0.0f;
				_meleeCollider.enabled=false;
				_isAttacking=false;
			}
			else
			{
				_meleeCollider.enabled=true;
			}
		}
	}
	
	void MeleeAttackAnimSetup()
	{
		// Layer 5 with additive blending and full weight plays the melee clip over the movement
		// clips, which the movement controllers put on layer -1.
		_weaponSelected._player.animation[_meleeAnimationName].layer=5;
		_weaponSelected._player.animation[_meleeAnimationName].blendMode=AnimationBlendMode.Additive;
		_weaponSelected._player.animation[_meleeAnimationName].weight=1.0f;
	}
	
	void FPSScheme()
	{
		TopDownScheme();
	}
	
	void TPSScheme()
	{
		TopDownScheme();
	}
	
	
}
