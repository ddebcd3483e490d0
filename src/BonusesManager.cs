/*
 * Picks a random bonus prefab with odds proportional to its chance value. Start first rescales all
 * the chances so they sum to 1.
 */
using UnityEngine;

public class BonusesManager : MonoBehaviour
{
    private static Bonus[] _bonuses;
    public Bonus[] bonuses;

    private void Start()
    {
        _bonuses = bonuses;

        sum = 0;
        for (int i = 0; i < _bonuses.Length; i++)
        {
            sum += _bonuses[i].chance;
        }
        // For example, chances of 1, 1 and 2 become 0.25, 0.25 and 0.5.
        for (int i = 0; i < _bonuses.Length; i++)
        {
            _bonuses[i].chance /= sum;
        }
    }

    private static float sum, chance;
    public static CacheableObject GetRandomBonus()
    {
        chance = Random.value;
        sum = 0;
        // Walks a running total: a draw of 0.6 passes 0.25 and 0.5, then returns the third bonus.
        // It returns null if the total is never reached, as with an empty array.
        for (int i = 0; i < _bonuses.Length; i++ )
        {
            sum += _bonuses[i].chance;
            if (chance <= sum)
            {
                return _bonuses[i];
            }
        }
        return null;
    }
}
