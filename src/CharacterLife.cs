using UnityEngine;

/// <summary>
/// Health, death and replacement for an enemy; scoring is inherited from Rewards.
/// </summary>
public class CharacterLife : Rewards
{
    public EnemyBehaviours _enemyBehaviour;                 // defines the character behaviour
    public AudioClip _woundClip;                     // hit sound effect
    public AudioClip _deadClip;                      // death sound effect
    public GameObject _woundPrefab;                   // hit particle effect
    public GameObject _replacement;
    public GameObject _fragReplacement;
    public string _deathAnimation;                   // death animation name
    public string _hitAnimation;                     // hit animation name
    public int _life = 50;                           // total amount of life of the enemy character
    public int _fragLimit = -25;                      // amount of damage it takes for the character to be fragged


    // method to apply damage to the character and check if its dead, fragged or just grazed
    public void ApplyDamage(int damage)
    {
        // a dead or replaced character takes no more damage, e.g. from a second hit in the same frame
        if (_life <= 0)
        {
            return;
        }

        _life -= damage;

        // Damage that drives life to _fragLimit or below counts as a frag; e.g. life 10 hit for 40
        // gives -30, at or below -25. Only the replacement path scores the frag; KillEnemy scores
        // a plain kill.
        if (_life <= _fragLimit)
        {
            if (_fragReplacement)
            {
                AddKillScore(true);
                ReplaceEnemy(_fragReplacement);
            }
            else
            {
                KillEnemy();
            }
        }
        else if (_life <= 0)
        {
            // Both replacement paths score before the object is destroyed, since the score goes
            // through this object's references.
            if (_replacement)
            {
                AddKillScore(false);
                ReplaceEnemy(_replacement);
            }
            else
            {
                KillEnemy();
            }
        }
        else
        {
            AddHitScore();
            if (_woundPrefab)
            {
                Instantiate(_woundPrefab, transform.position, transform.rotation);      // wound prefab spawn (if set)
            }

            // hit animation played on top of the others but affecting only certain parts of the body
            if (_hitAnimation != string.Empty)
            {
                animation.Play(_hitAnimation);
            }
            
            if (audio && _woundClip)
            {
                audio.PlayOneShot(_woundClip);                                          // hit clip sound effect
            }
        }
    }

    // destroys the character and instantiates a new prefab enemy
    private void ReplaceEnemy(GameObject replacement)
    {
        Instantiate(replacement, transform.position, transform.rotation);

        Destroy(gameObject);
    } 

    // kills the character if it has don't have any enemy or projectile to replace it
    private void KillEnemy()
    {
        AddKillScore(false);
        // Dead has no case in SmartAIold's AI loop, so the NPC stops acting.
        _enemyBehaviour = EnemyBehaviours.dead;     // sets the character behaviour to dead so no more updates are made

        animation.Play(_deathAnimation);           // death animation played and character destroyed after resting for 10 seconds

        if (audio && _deadClip)
        {
            audio.PlayOneShot(_deadClip);           // death sound effect played and character's collisions disabled
        }

        // Collider and rigidbody are removed right away so the corpse blocks no shots or movement
        // during the 10 seconds before it is destroyed.
        Destroy(collider);
        Destroy(rigidbody);

        Destroy(gameObject, 10);
    }

    // sets up blend mode, layer priority and weight of the hit animation
    public void InitializeHitAnimation()
    {
        if (_hitAnimation != string.Empty)
        {
            animation[_hitAnimation].layer = 2;
            animation[_hitAnimation].blendMode = AnimationBlendMode.Additive;
            animation[_hitAnimation].weight = 1.0f;
        }
    }
}
