using UnityEngine;

// this class defines the rewarding items an enemy could drop and the amount of score it grants the player when killing the enemy
public class Rewards : MonoBehaviour 
{
    public GameRules _rules;                // optional
    public EnemySpawner _spawner;           // optional
    public GameObject[] _itemsToDrop;		// items to drop by the NPC
	public int _maxItemstoDrop;				// max amount of items dropped
	public int _killScore;					// amount of score the player gets for killing the NPC
    public float _dropPos;					// vertical position in which the items will be dropped

    /// <summary>
    /// Each try picks a number in [0, items × rate); only values below the item count drop one, so
    /// the chance per try is 1/rate: 1 always, 2 half the time, and a rate below 1 behaves like 1.
    /// </summary>
    public float _objectDropRate = 2;				// winnig chance for the enemy to drop an item (1 fail, 2 (default) ~50%, 3 win)
	public float _hitMultiplier = 0.5f;				// score multiplier for damaging the enemy without killing it
    public float _overDamageMultiplier = 2;			// score multiplier for killing with overwhelming damage (gibbing, fragging)
    public float _overTimeBonusMultiplier = 5;		// score multiplier for killing within a preset time

    // the NPC dropps a reward when it's killed
    private void DropItem()
    {
        for (int i = 0; i < _maxItemstoDrop; i++)
        {
            // With float arguments Random.Range returns a float; truncating it picks an index,
            // e.g. 3 items and rate 2 gives 1.7, item 1.
            float _item = Random.Range(0, _itemsToDrop.Length * _objectDropRate);

            if (_item < _itemsToDrop.Length)
            {
                Instantiate(_itemsToDrop[(int)_item], transform.position - new Vector3(0, _dropPos, 0), transform.rotation);
            }
        }
    }    
	
	// player gets score for killing the NPC
    public void AddKillScore(bool isFragged)
    {
        if (_itemsToDrop.Length > 0)
        {
            DropItem();
        }

        // _rules and _spawner are optional; without them there is nothing to count.
        if (isFragged && _rules)
        {
            float score;

            if (_rules._isOverTimeBonus)
            {
                // e.g. _killScore 100 × 2 × 5 adds 1000; the float is truncated toward zero when
                // cast.
                score = _killScore * _overDamageMultiplier*_overTimeBonusMultiplier;
                _rules._manager._levelScore += (int)score;
            }
            else
            {
                score = _killScore * _overDamageMultiplier;
                _rules._manager._levelScore += (int)score;
            }

            _rules._manager._enemiesFragged++;
            _rules._manager._enemiesKilled += 1;
        }
        else if (_rules)
        {
            _rules._manager._levelScore += _killScore;
            _rules._manager._enemiesKilled += 1;
        }

        if (_spawner)
        {
            _spawner._enemiesOnScene--;
        }
    }

    // player gets score for damaging the NPC (the more time the NPC survives, the more score the player gets)
    public void AddHitScore()
    {
        float score;
        if (!_rules)
        {
            return;
        }
        if (_rules._isOverTimeBonus)
        {
            // e.g. _killScore 100 × 0.5 gives 50 per non-lethal hit, or 250 with the bonus.
            score = _killScore * _hitMultiplier*_overTimeBonusMultiplier;
            _rules._manager._levelScore += (int)score;
        }
        else
        {
            score = _killScore * _hitMultiplier;
            _rules._manager._levelScore += (int)score;
        }
    }
}
