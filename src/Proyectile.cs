using UnityEngine;

/// <summary>
/// A shot: what it enters takes _damage, which the weapon sets, and the shot goes. It passes
/// through other shots.
/// </summary>
public class Proyectile : MonoBehaviour {

	public int _damage;

	void OnTriggerEnter ( Collider other ) {

		if ( other.GetComponent<Proyectile> ( ) )
			return;

		other.gameObject.SendMessage ( "ApplyDamage", _damage, SendMessageOptions.DontRequireReceiver );
		Destroy ( gameObject );

	}

}
