/*
 * A base weapon with empty virtual fire methods for the player and the AI, each with an optional
 * target.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public virtual void PlayerFire()
    { }

    public virtual void AIFire()
    { }

	public virtual void PlayerFire(Transform _target)
    { }

	public virtual void AIFire(Transform _target)
    { }
}
