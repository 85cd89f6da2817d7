/*
 * Moves the player with a joystick on Android and iPhone or the keyboard axes elsewhere, turns it
 * to face the direction of travel, and switches between the idle and walk clips at index 0 and 1
 * of _movementAnimationNames. The facing is broadcast to child components as the shooting
 * direction.
 */
using UnityEngine;

public class TopDownControl1 : PlayerStatus
{
	
	public float _speed=6.0f;
	public float _gravity=20.0f;
	public float _rotateVelocity=270.0f;
	public CharacterBehaviours _behaviours;
	public Joystick _moveJoystick;
	public string[] _movementAnimationNames;
	Vector3 _moveDirection;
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
		
		if(Application.platform ==RuntimePlatform.Android ||Application.platform ==RuntimePlatform.IPhonePlayer)
		{
			_moveDirection=new Vector3(_moveJoystick.position.x,0.0f,_moveJoystick.position.y);
		}
		else
		{
			_moveDirection=new Vector3(Input.GetAxis("Horizontal"),0.0f,Input.GetAxis("Vertical"));
		}
		
		if(_moveDirection != Vector3.zero)
		{
			_behaviours=CharacterBehaviours.walkforward;
			rot=Quaternion.LookRotation(_moveDirection);
			// Slerp clamps its factor to 1, so at 270 per second the turn snaps to the target
			// whenever a frame lasts longer than about 3.7 ms.
			transform.rotation=Quaternion.Slerp(transform.rotation,rot,_rotateVelocity*Time.deltaTime);
		}
		else
		{
			_behaviours=CharacterBehaviours.idle;
		}
		
		CharacterMoveAnimation();
		BroadcastMessage("ShootAngle",transform.forward);
		
		_moveDirection *=_speed;
		// Gravity is a fixed 20 downward every frame, not accumulated, and is scaled by deltaTime
		// in Move.
		_moveDirection.y -=_gravity;
		
		CharacterController controller=GetComponent<CharacterController>();		
		if(controller)
		{
			controller.Move(_moveDirection * Time.deltaTime);
		}
	}
	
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
		}
	}
	
	void InitializeAnimations()
	{
		for (int i=0;i<_movementAnimationNames.Length ;i++) {
			animation[_movementAnimationNames[i]].layer=-1;
		}
	}
}
