/*
 * Adds ammoCount shells to the player's cannon, capped at maxAmmoCount, so 95 plus 10 gives 99.
 */
using UnityEngine;

public class CannonBonus : Bonus
{
    private Cannon cannon;
    public int ammoCount = 10;
    public int maxAmmoCount = 99;

    public override void ApplyBonus()
    {
        cannon = Player._cannon;
        cannon.ammoCount = Mathf.Min(cannon.ammoCount + ammoCount, maxAmmoCount);
    }
}
