using UnityEngine;

// determines the damage the NPC's melee attack inflicts to the player
public class MeleeDamage : MonoBehaviour
{
    public int _meleeDamage;

    // when the attack collides with the player the latter takes damage
    void OnTriggerEnter(Collider col)
    {
        // Damages whatever enters the trigger except objects tagged Player.
        if (col.gameObject.tag != "Player")
        {
            col.gameObject.SendMessage("ApplyDamage", _meleeDamage);
        }
    }
}
