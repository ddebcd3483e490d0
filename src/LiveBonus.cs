/*
 * Gives the player's unit one extra life, up to this bonus's own maxLivesCount.
 */
using UnityEngine;

public class LiveBonus : Bonus
{
    private Unit unit;
    public int maxLivesCount = 9;

    public override void ApplyBonus()
    {
        unit = Player._unit;
        unit.livesCount = Mathf.Min(unit.livesCount + 1, maxLivesCount);
    }
}
