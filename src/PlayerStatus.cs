using UnityEngine;

// this class defines what happens when the player takes damage
public class PlayerStatus : MonoBehaviour
{
    public GameManager _manager;                    // optional
    public AudioClip _woundClip;				    // player's hit sound effect
    public AudioClip _deadClip;				        // player's death sound effect
    public GameObject _woundPrefab;			        // player's hit particle effect
    public GameObject _cadavreReplacement;          // optional	
    public GameObject _gibsReplacement;             // optional
    public bool _hasArmor;							// game flag to determines if the player outfits protective gear
    public string[] _actionAnimationNames;			// characters actions animations array
    public int _life = 100;							// player's life
    public int _armor = 100;						// player's armor

	// applies damage to the player (reduces armor, if not active or if it's 0 and the character is not fragged already, reduces life)
    public void ApplyDamage(int damage)
    {
        // a dead or gibbed player takes no more damage, e.g. from a second hit in the same frame
        if (_life <= 0)
        {
            return;
        }

        // While armour lasts it takes the whole hit and stops at 0; damage beyond what was left is
        // dropped, and life is untouched on that hit.
        if (_hasArmor && _armor > 0)
        {
            _armor -= damage;
            
            if (_armor < 0)
            {
                _armor = 0;
            }
        }
        else if (_hasArmor && _armor == 0)
        {
            _life -= damage;
        }
        else
        {
            _life -= damage;
        }

        // Below -25 the player is gibbed, using the same threshold as the enemy default
        // _fragLimit.
        if (_life <= -25)
        {
            if (_gibsReplacement)		// replaces the player if it gets gibbed and the scene allows it
            {
                ReplacePlayer(_gibsReplacement);
            }
            else						// if the scene does not allow the replacing, the player is eliminated
            {
                KillPlayer();
            }
        }
        else if (_life <= 0)
        {
            if (_cadavreReplacement)	// replaces the player if it dies and the scene allows it
            {
                ReplacePlayer(_cadavreReplacement);
            }
            else						// if the scene does not allow the replacing, the player is eliminated
            {
                KillPlayer();
            }
        }
        else										// if it doesn't kills the player, it only wounds it
        {
            CharacterActionAnimation(1);

            if (_woundPrefab)
            {
                Instantiate(_woundPrefab, transform.position, transform.rotation);
            }

            if (audio && _woundClip)
            {
                audio.PlayOneShot(_woundClip);
            }
        }
    }
	
	// instantiates the alternative playerobject, and get's rid of the current one	
    private void ReplacePlayer(GameObject replacement)
    {
        // Weapon stats are saved before the player object is destroyed.
        BroadcastMessage("SaveWeaponStats");
        Instantiate(replacement, transform.position, transform.rotation);
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so _manager can still be read after it
        // here.
        _manager._isPlayerDead = true;

        if (_manager._rules._gameMode != GameModes.Single)
        {
            _manager.Restart();
        }
    }
	
	// if the scene doesn't allow the alternative objects to be displayed, the playerobject just get's killed
    private void KillPlayer()
    {
        BroadcastMessage("SaveWeaponStats");
        CharacterActionAnimation(0);        						// playe's death animation

        _manager._isPlayerDead = true;

        if (audio && _deadClip)												// death audio clip played
        {
            audio.PlayOneShot(_deadClip);
        }

        Destroy(collider);													// collisions deactivated

        // Restart only runs outside Single mode; in Single the manager only sees _isPlayerDead.
        if (_manager._rules._gameMode != GameModes.Single)
        {
            _manager.Restart();
        }
    }

    private void CharacterActionAnimation(int _action)
    {
        // Index 0 is the death animation and 1 the hit animation; the array needs at least two
        // entries.
        animation.Play(_actionAnimationNames[_action]);
    }
}
