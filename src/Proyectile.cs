using UnityEngine;

/// <summary>
/// A shot: what it enters takes _damage, which the weapon sets, and the shot goes.
/// </summary>
public class Proyectile : MonoBehaviour {

	public int _damage;

	void OnTriggerEnter ( Collider other ) {

		other.gameObject.SendMessage ( "ApplyDamage", _damage, SendMessageOptions.DontRequireReceiver );
		Destroy ( gameObject );

	}

}
