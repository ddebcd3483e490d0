/*
 * Turns touches into the player's ship controls and HUD. Awake publishes the ship's components
 * through static fields, which UnitDied and SetPlayerActive reach through _player, and builds
 * every HUD element before any is shown. Each Update during play rebuilds steer and thrust from
 * the current touches, fires weapons, toggles the shield, renews the target lock and rewrites the
 * labels.
 */
using UnityEngine;

/// <summary>
/// The player's ship: its touch controls, its target lock and its part of the HUD.
/// </summary>
public class Player : MonoBehaviour
{
	public static Player _player;
	public static Transform _transform;
	public static Unit _unit;
	public static Cannon _cannon;
	public static RocketLauncher _rocketLauncher;
	public static Vector3 _position;
	public static Vector3 _forward;

	public GameObject model;
	public GUIButton controllerButton;
	public GUIButton thrustButton;
	public GUIButton fireButton;
	public GUIButton rocketButton;
	public GUIButton forceSphereButton;
	public GUIButton menuButton;
	public Crosshair crosshair;
	public Alarm lockAlarm;
	public GUILabel cannonAmmoLabel;
	public GUILabel rocketAmmoLabel;
	public GUILabel livesLabel;
	public float lockDistance = 150;
	public float lockAngle = 20;

	PlayerShipPhysics ship;
	ForceSphere forceSphere;
	Transform lockedTarget;
	static Touch[] touches;
	static Vector2 tp;

	void Awake()
	{
		_player = this;
		_transform = transform;
		_unit = GetComponent<Unit>();
		_cannon = GetComponent<Cannon>();
		_rocketLauncher = GetComponent<RocketLauncher>();
		ship = GetComponent<PlayerShipPhysics>();
		forceSphere = _unit.forceSphere;

		controllerButton.Init();
		thrustButton.Init();
		fireButton.Init();
		rocketButton.Init();
		forceSphereButton.Init();
		menuButton.Init();
		crosshair.Init();
		lockAlarm.Init();
		lockAlarm.SetAlarm(false);
		cannonAmmoLabel.Init("00");
		rocketAmmoLabel.Init("00");
		livesLabel.Init("0");
	}

	public static void UpdatePosition()
	{
		_position = _transform.position;
		_forward = _transform.forward;
	}

	/// <summary>
	/// A mobile unit died: a lock on it is dropped.
	/// </summary>
	public static void UnitDied(Transform unit)
	{
		if (_player.lockedTarget == unit)
		{
			_player.lockedTarget = null;
			_player.lockAlarm.SetAlarm(false);
		}
	}

	/// <summary>
	/// Hides and stops the ship while it waits to respawn; the camera, its child, stays on.
	/// </summary>
	public static void SetPlayerActive(bool active)
	{
		_player.model.SetActive(active);
		_unit._rigidbody.velocity = Vector3.zero;
		_unit._rigidbody.angularVelocity = Vector3.zero;
		// Clearing the controls stops the physics from turning or thrusting the ship until Update
		// sets them again.
		_player.ship.steer = Vector2.zero;
		_player.ship.thrust = false;
	}

	public void SetGUIVisible(bool visible)
	{
		controllerButton.visible = visible;
		thrustButton.visible = visible;
		fireButton.visible = visible;
		rocketButton.visible = visible;
		forceSphereButton.visible = visible;
		menuButton.visible = visible;
		crosshair.visible = visible;
		lockAlarm.visible = visible;
		lockAlarm.SetAlarm(visible && lockedTarget != null);
		cannonAmmoLabel.visible = visible;
		rocketAmmoLabel.visible = visible;
		livesLabel.visible = visible;
	}

	public void Resurrection()
	{
		_cannon.ResetAmmo();
		forceSphere.ResetEnergy();
		forceSphere.activated = false;
	}

	void Update()
	{
		// The controls act only during play.
		if (GameManager.gameState != GameState.GameProcess || GameManager.pause) return;

		// These are cleared every frame, so steer and thrust last only while a touch stays on
		// their button.
		ship.steer = Vector2.zero;
		ship.thrust = false;
		touches = Input.touches;
		for (int t = 0; t < touches.Length; t++)
		{
			tp = touches[t].position;
			// Pitch and yaw from -1 to 1 by where the touch is inside the controller.
			if (controllerButton.IsTouch(tp))
			{
				// With a center of (210, 210) and a size of (300, 300), a touch at (285, 135)
				// gives (2*75/300, 2*-75/300) = (0.5, -0.5). A later touch on the controller in
				// the same frame replaces it.
				ship.steer = new Vector2(2 * (tp.x - controllerButton.center.x) / controllerButton.size.x, 2 * (tp.y - controllerButton.center.y) / controllerButton.size.y);
			}
			if (thrustButton.IsTouch(tp))
			{
				ship.thrust = true;
			}
			if (fireButton.IsTouch(tp))
			{
				_cannon.PlayerFire();
			}
			// lockedTarget is still last frame's lock here, since it is renewed only after the
			// loop.
			if (lockedTarget != null && rocketButton.IsOneTouch(tp))
			{
				_rocketLauncher.PlayerFire(lockedTarget);
			}
			// The shield can always be switched off, but it can be switched on only with energy
			// left.
			if ((forceSphere.activated || forceSphere.energy > 0) && forceSphereButton.IsOneTouch(tp))
			{
				forceSphere.activated = !forceSphere.activated;
			}
			if (menuButton.IsOneTouch(tp))
			{
				GameManager.GoToGameMenu();
				// Leaving at once skips the other touches and the lock and label refresh for this
				// frame.
				return;
			}
		}

		lockedTarget = _unit.DetectUnit(lockDistance, lockAngle, false);
		lockAlarm.SetAlarm(lockedTarget != null);

		// d2 pads to two digits: 7 shows as 07, and 123 stays 123.
		cannonAmmoLabel.SetText(string.Format("{0,2:d2}", _cannon.ammoCount));
		rocketAmmoLabel.SetText(string.Format("{0,2:d2}", _rocketLauncher.ammoCount));
		livesLabel.SetText(_unit.livesCount.ToString());
	}
}
