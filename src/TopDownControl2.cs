/*
 * Twin-stick movement for the player: one input moves, another aims, and the body faces the aim
 * while moving in any direction. On Android and iPhone both come from joysticks, and with no aim
 * input the body faces the travel direction; elsewhere movement uses the keyboard axes and the
 * body always faces the mouse. When moving and aiming, DirectedAnimation compares the two angles
 * to choose among forward, backward, strafe and diagonal states, which CharacterMoveAnimation
 * cross-fades by index. Movement then goes through the CharacterController with a fixed downward
 * gravity term.
 */
using UnityEngine;

public class TopDownControl2 : PlayerStatus 
{
	public float _speed=6.0f;
	public float _gravity=20.0f;
	public float _rotateVelocity=270.0f;
	/// <summary>
	/// Half-width in degrees of each angle band in DirectedAnimation; the bands are centred every
	/// 45 degrees.
	/// </summary>
	public float _angleDiff=20;
	public CharacterBehaviours _behaviours;
	public Joystick _moveJoystick;
	public Joystick _aimJoystick;
	public string [] _movementAnimationNames;
	bool _isShooting;
	bool _isReloadingPrematurely;
	bool _isChangingWeapon;
	Vector3 _moveDirection;//used for navigation in x or z axes
	Vector3 _aimDirection;//used to control the weapon position and the rotation of the character
	Quaternion rot;
	
	// Use this for initialization
	void Start ()
	{
		_manager=FindObjectOfType(typeof(GameManager)) as GameManager;		
		InitializeAnimations();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(_manager._isPlayerDead)
			return;
		
		// _aimDirection is broadcast before it is recomputed below, so weapons receive the
		// previous frame's aim, and a zero vector on the first frame.
		BroadcastMessage("ShootAngle",_aimDirection);//allways send both direction messages to simulate a "shoot while running"effect
		if(Application.platform ==RuntimePlatform.Android ||Application.platform ==RuntimePlatform.IPhonePlayer)
		{
			_moveDirection=new Vector3(_moveJoystick.position.x,0.0f,_moveJoystick.position.y);//movedirection from the joystick
			_aimDirection=new Vector3(_aimJoystick.position.x,0,_aimJoystick.position.y);//shootdirection from the joystick
			
			// Without aim input the character turns toward its movement, so only idle and
			// walkforward apply.
			if(_aimDirection == Vector3.zero)
			{
				if(_moveDirection != Vector3.zero)
				{
					_behaviours=CharacterBehaviours.walkforward;
					rot=Quaternion.LookRotation(_moveDirection);
					transform.rotation=Quaternion.Slerp(transform.rotation,rot,_rotateVelocity*Time.deltaTime);
				}
				else
				{
					_behaviours=CharacterBehaviours.idle;
				}
			}
			else
			{
				if(_moveDirection != Vector3.zero)
				{					
					DirectedAnimation();					
				}
				else
				{
					_behaviours=CharacterBehaviours.idle;
				}
				
				
				rot=Quaternion.LookRotation(_aimDirection);
				// Turning toward the aim even while moving is what lets DirectedAnimation pick
				// strafe or backward states.
				transform.rotation=Quaternion.Slerp(transform.rotation,rot,_rotateVelocity*Time.deltaTime);
			}
		}
		else
		{
			_moveDirection=new Vector3(Input.GetAxis("Horizontal"),0.0f,Input.GetAxis("Vertical")); //with the arrow or asdw keys
			// Screen centre and mouse are both placed on the XZ plane, screen y becoming z. On an
			// 800x600 screen a mouse at (600, 300) gives an aim of (200, 0, 0), facing +x.
			Vector3 screenCentre=new Vector3(Screen.width*0.5f,0.0f,Screen.height*0.5f);
			Vector3 mousePos=Input.mousePosition;
			mousePos.z=mousePos.y;		
			mousePos.y=0.0f;
			_aimDirection=(mousePos-screenCentre);//send the mousepos like a direction
			rot=Quaternion.LookRotation(_aimDirection);
			
			if(_moveDirection != Vector3.zero)
			{					
				DirectedAnimation();					
			}
			else
			{
				_behaviours=CharacterBehaviours.idle;
			}
			
			
			rot=Quaternion.LookRotation(_aimDirection);
			transform.rotation=Quaternion.Slerp(transform.rotation,rot,_rotateVelocity*Time.deltaTime);			
		}
		
		CharacterMoveAnimation();
		
		
		_moveDirection *=_speed;
		// Gravity is a fixed 20 downward every frame, scaled by deltaTime in Move.
		_moveDirection.y -=_gravity;
		
		CharacterController controller=GetComponent<CharacterController>();		
		if(controller)
		{
			controller.Move(_moveDirection * Time.deltaTime);
		}	
	}
	
	/// <summary>
	/// Indexes 0 to 8 follow the order of these cases, so all nine states need
	/// _movementAnimationNames to hold nine names.
	/// </summary>
	void CharacterMoveAnimation()
	{
		switch(_behaviours)
		{
		case CharacterBehaviours.idle:
			animation.CrossFade(_movementAnimationNames[0]);
			break;
		case CharacterBehaviours.walkforward:
			animation.CrossFade(_movementAnimationNames[1]);
			break;
		case CharacterBehaviours.walkbackwards:
			animation.CrossFade(_movementAnimationNames[2]);
			break;
		case CharacterBehaviours.strafeleft:
			animation.CrossFade(_movementAnimationNames[3]);
			break;
		case CharacterBehaviours.straferight:
			animation.CrossFade(_movementAnimationNames[4]);
			break;
		case CharacterBehaviours.strafediagonalfrontleft:
			animation.CrossFade(_movementAnimationNames[5]);
			break;
		case CharacterBehaviours.strafediagonalfrontright:
			animation.CrossFade(_movementAnimationNames[6]);
			break;
		case CharacterBehaviours.strafediagonalbackleft:
			animation.CrossFade(_movementAnimationNames[7]);
			break;
		case CharacterBehaviours.strafediagonalbackright:
			animation.CrossFade(_movementAnimationNames[8]);
			break;
		}
	}
	
	/// <summary>
	/// Angles come from Atan2(x, z), so 0 degrees is +z and 90 is +x, and DeltaAngle gives the move
	/// angle relative to the aim. Aiming along +z and moving along +x gives 90, which with
	/// _angleDiff 20 falls in the strafe-right band (70 to 110).
	/// </summary>
	void DirectedAnimation()
	{
		//obtain both angles
		float aimAngle=Mathf.Atan2(_aimDirection.x,_aimDirection.z)*Mathf.Rad2Deg;
		float moveAngle=Mathf.Atan2(_moveDirection.x,_moveDirection.z)*Mathf.Rad2Deg;
		//calculate the different
		float aimDif=Mathf.DeltaAngle(aimAngle,moveAngle);

			// Checks run in order and the first band that holds wins; with _angleDiff above 22.5
			// neighbouring bands overlap and the earlier test takes the overlap. The tests are
			// strict, and with 20 they leave 5-degree gaps, such as 22: a difference in no band
			// matches nothing and _behaviours keeps its value from before.
			if(aimDif >-_angleDiff && aimDif <_angleDiff)//character walking forwards
			{
				_behaviours=CharacterBehaviours.walkforward;			
			}
			else if((aimDif>-180 && aimDif<-180+_angleDiff) || (aimDif>180-_angleDiff && aimDif <180)||aimDif==180)//character walking backwards
			{
				// The backward band spans both sides of 180, with exactly 180 named because the
				// other tests are strict.
				_behaviours=CharacterBehaviours.walkbackwards;
			}
			else if(aimDif>90-_angleDiff && aimDif <90+_angleDiff)//character walking strafe right
			{
				_behaviours=CharacterBehaviours.straferight;
			}
			else if(aimDif >-90-_angleDiff && aimDif <-90+_angleDiff)//character walking strafe left
			{
				_behaviours=CharacterBehaviours.strafeleft;
			}
			else if(aimDif >-45-_angleDiff && aimDif <-45+_angleDiff)//character walking diagonally left forwards
			{
				_behaviours=CharacterBehaviours.strafediagonalfrontleft;
			}
			else if(aimDif >45-_angleDiff && aimDif <45+_angleDiff)//character walking diagonally right forwards
			{
				_behaviours=CharacterBehaviours.strafediagonalfrontright;
			}
			else if(aimDif >-135-_angleDiff && aimDif <-135+_angleDiff)//character walking backwards diagonally left
			{
				_behaviours=CharacterBehaviours.strafediagonalbackleft;
			}
			else if(aimDif >135-_angleDiff && aimDif <135+_angleDiff)//character walking backwards diagially right
			{
				_behaviours=CharacterBehaviours.strafediagonalbackright;
			}
	}
	
	/// <summary>
	/// Layer -1 keeps these movement clips beneath the melee clip, which PlayerWeapons puts on
	/// layer 5.
	/// </summary>
	void InitializeAnimations()
	{
		for (int i=0;i<_movementAnimationNames.Length ;i++) {
			animation[_movementAnimationNames[i]].layer=-1;
		}
	}
}
