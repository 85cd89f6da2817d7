/*
 * Moves an enemy each frame according to its distance from the object tagged Player. Beyond
 * SeekDistance it wanders and turns away from obstacles, nearer it runs at the player, and inside
 * AttackDistance it faces and strikes. ApplyDamage lowers Health, and at zero Update plays the
 * death animation, destroys the object and notifies the SoundController once.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {

	public float TurningAngle = 5f;
	private Transform Target;
	public float SeekDistance;
	public float AttackDistance;
	public float RunSpeed;
	private float nextAttack;
	public float AttackSpeed ;
	public float AttackDuration;
	public float AttackHitDamage;
	public float Health = 3;
	public float gravity;
	public AudioClip attackSound;
	public bool Attack1;
	public bool Attack2;
	public SoundController sc;
	Vector3 direction;
	bool dead = false;

	private float speed = 500;
	private Vector3 velocity = Vector3.zero;
	RaycastHit hit;
	CharacterController controller;
	void Start () {
		controller =GetComponent<CharacterController> ();
		GetComponent<Rigidbody> ().AddForce (-Vector3.up);
		// Target is looked up only here, so a Player-tagged object must exist when Start runs.
		Target = GameObject.FindWithTag ("Player").transform;
	}

	// Update is called once per frame
	void Update () {
		if (Health > 0f) {
			float Distance =Vector3.Distance (Target.position, transform.position);
				
			// At exactly SeekDistance or AttackDistance no branch runs that frame.
			if (Distance > SeekDistance) {
				Petrol ();
			}
				
			if (Distance < SeekDistance && Distance > AttackDistance) {
				Chase ();
			}
				
			if (Distance < AttackDistance) {
				Attack ();
			}
		} else {
			animation.Play ("die");
			Destroy (gameObject, 1);
			// Update keeps running during the one-second destroy delay, so this flag limits the
			// SoundController calls to one.
			if (!dead) {
				sc.EnemyGotHit();
				dead = true;
				sc.victory();
			}
		}
	}

	public void Attack () {
		if(Target.gameObject.activeInHierarchy){
		transform.LookAt (Target);
		// With AttackDuration 1.5, a hit at time 10 blocks the next until after 11.5.
		if (Time.time > nextAttack) {
			nextAttack = Time.time + AttackDuration;
			Target.SendMessage ("ApplyDamage", AttackHitDamage);

				audio.PlayOneShot (attackSound);
		}
		if (Attack1) {

			animation ["attack1"].speed = AttackSpeed;
			animation.Play ("attack1");
		} else {
			animation.Play ("attack2");
		}
	}
	}

	public void ApplyDamage (float damage) {
		Health -= damage;
	}

	public void Chase () {
		// Taken before LookAt, so this frame moves along the previous facing.
		Vector3 direction = transform.TransformDirection (Vector3.forward);
		transform.LookAt (Target);
		controller.SimpleMove (direction * RunSpeed);
		animation.Play ("walk2");
	}

	public void Petrol () {

		// While blocked within 1 unit, the enemy turns TurningAngle degrees per frame.
		if (Physics.Raycast (transform.position, transform.forward, out hit, 1f)) {
			transform.Rotate (Vector3.up, TurningAngle);
		}
		Vector3 direction = transform.TransformDirection (Vector3.forward);
		controller.SimpleMove (direction * RunSpeed);
		animation.Play ("walk1");
	}
}
