/*
 * A pickup that keeps facing the camera and deactivates after activityTime seconds. When the
 * player touches it, it plays a sound, calls the ApplyBonus hook that subclasses override, and
 * then deactivates.
 */
using UnityEngine;

public class Bonus : CacheableObject
{
    /// <summary> Relative chance of object creation in range [0, 1]</summary>
    public float chance = 1;
    public float activityTime = 15;
    public AudioClip sound;
    public float volume = 0.5f;

    private Transform _visibleObject;
    private Vector3 up;
    private float time;

    public override void AwakeObject()
    {
        _visibleObject = transform.GetChild(0);
    }

    public override void ActivateObject(Object option)
    {
        // The child's up vector at activation is kept as the fixed up axis for every later LookAt.
        up = _visibleObject.up;
        _visibleObject.LookAt(CameraControl._transform.position, up);
        time = activityTime;
    }

    public override void UpdateEvent()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            Deactivate();
        }
        _visibleObject.LookAt(CameraControl._transform.position, up);
    }

    private void OnTriggerEnter(Collider c)
    {
        // Only the player's own transform counts; other colliders are ignored.
        if (c.transform == Player._transform)
        {
            SoundManager.PlaySound(sound, volume);
			ApplyBonus();
            Deactivate();
        }
    }

    public virtual void ApplyBonus()
    { }
}
