/*
 * Adds ammoCount rockets to the player's rocket launcher, capped at maxAmmoCount, so 97 plus 5
 * gives 99.
 */
using UnityEngine;

public class RocketBonus : Bonus
{
    private RocketLauncher rocketLauncher;
    public int ammoCount = 5;
    public int maxAmmoCount = 99;

    public override void ApplyBonus()
    {
        rocketLauncher = Player._rocketLauncher;
        rocketLauncher.ammoCount = Mathf.Min(rocketLauncher.ammoCount + ammoCount, maxAmmoCount);
    }
}
