/*
 * Restores health points to the player's unit, capped at its maxHealth.
 */
using UnityEngine;

public class HealthBonus : Bonus
{
    private Unit unit;
    public float health = 100;

    public override void ApplyBonus()
    {
        unit = Player._unit;
        unit.health = Mathf.Min(unit.health + health, unit.maxHealth);
    }
}
