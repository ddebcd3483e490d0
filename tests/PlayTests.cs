/*
 * Drives the started and playing game through scripted touches, key presses and waits, then checks
 * player physics, weapon ammo and damage, the shield, the pause menu and the HUD by reading the
 * state of static game objects and the text lines from Game.Screen. Each test begins with
 * Game.Start and then Game.Play, so every run starts from fresh state. Enemy places a D-side
 * fighter relative to the player, so positions read as right and ahead of the ship.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	/// <summary>The D fighter held still at a point in the player's own axes.</summary>
	internal static Unit Enemy(float x, float z, int index = 0)
	{
		// ElementAt throws if fewer than index plus one non-static D units exist, so each test's
		// highest index assumes at least that many fighters.
		Unit enemy = Unit.units.Where(u => u.command == Command.D && !u.isStatic).ElementAt(index);
		// TransformPoint maps player-local x and z into the world, so Enemy(2.5f, 30) puts the
		// fighter 2.5 units to the player's right and 30 ahead.
		BattleTests.Hold(enemy, Player._transform.TransformPoint(x, 0, z));
		return enemy;
	}

	[Fact]
	public void ControllerSteersThrustMovesJetsShowAndTheCameraFollowsAndBanks()
	{
		Game.Start();
		Game.Play();
		Vector3 start = Player._transform.position;
		Game.Run("touch 300 210 50", "touch 440 210 50", "wait 0.9");
		Assert.True(Player._unit._rigidbody.velocity.magnitude > 5);
		Assert.True(Player._transform.position.z > start.z + 2);
		// A forward x above 0.3 means the nose has turned right by roughly 17 degrees or more.
		Assert.True(Player._transform.forward.x > 0.3f);
		Assert.Equal(2, Game.Screen().Count(l => l.StartsWith("world jet ")));
		Assert.True(Vector3.Distance(CameraControl._transform.position, Player._transform.position) < 8);
		// An angle of more than one degree between the two up vectors shows that the camera rolls
		// rather than only following the player.
		Assert.True(Vector3.Angle(CameraControl._transform.up, Player._transform.up) > 1);
	}

	[Fact]
	public void FireCostsAmmoAndDamagesTheUnitAheadForScore()
	{
		Game.Start();
		Game.Play();
		Unit enemy = Enemy(2.5f, 30);
		Game.Run("touch 1770 150 10", "wait 0.5");
		Assert.Equal(49, Player._cannon.ammoCount);
		Assert.True(Game.Shows("hud text \"49\""));
		// Worked value: 100 - 50 * (0.5 + 0.03125) = 100 - 26.5625 = 73.4375, checked to two
		// decimal places.
		Assert.Equal(100 - 50 * (0.5f + 0.5f / 16), enemy.health, 2);
		// The score must equal the damage dealt, here 26.5625.
		Assert.Equal(100 - enemy.health, GameManager.playerScore, 2);
	}

	[Fact]
	public void MissileAtTheLockCostsOneAndHitsTheLockedUnit()
	{
		Game.Start();
		Game.Play();
		Unit enemy = Enemy(0, 40);
		Game.Run("wait 0.2");
		// The lock alarm must be showing before the missile touch.
		Assert.True(Game.Shows("hud lock_alarm"));
		Game.Run("touch 1790 330", "wait 1.5");
		Assert.Equal(4, Player._rocketLauncher.ammoCount);
		Assert.True(enemy.destroyed);
	}

	[Fact]
	public void ShieldQuartersDamageAndRunsOutAfterTenSeconds()
	{
		Game.Start();
		Game.Play();
		ForceSphere shield = Player._unit.forceSphere;
		Game.Run("touch 1590 130", "wait 0.1");
		Assert.True(Game.Shows("world force_field"));
		Player._unit.ApplyDamage(40, null);
		// The shield scales the hit by 0.25: 100 - 40 * 0.25 * 0.53125 = 100 - 5.3125 = 94.6875.
		Assert.Equal(100 - 40 * 0.25f * (0.5f + 0.5f / 16), Player._unit.health, 3);
		Game.Run("wait 10");
		Assert.False(Game.Shows("world force_field"));
		Game.Run("wait 10");
		// After 20 seconds the energy must sit between 0.3 and 0.36.
		Assert.InRange(shield.energy, 0.3f, 0.36f);
	}

	[Fact]
	public void MenuButtonOpensTheGameMenuResumeAndNewGame()
	{
		Game.Start();
		Game.Play();
		Game.Run("touch 100 990", "wait 0.1");
		Assert.True(Game.Shows("label \"GAME MENU\""));
		// A time scale of zero shows that opening the menu pauses the game.
		Assert.Equal(0, Time.timeScale);
		Game.Run("click RESUME");
		Assert.Equal(GameState.GameProcess, GameManager.gameState);
		Assert.Equal(1, Time.timeScale);
		GameManager.playerScore = 120;
		// The one-second wait runs in game time before the menu is opened again.
		Game.Run("wait 1", "touch 100 990", "wait 0.1", "click NEW GAME");
		Assert.Equal(0, GameManager.playerScore);
		Assert.True(Game.Shows("label \"You are ready?!\""));
		Game.Run("click GOOO!!!", "wait 1.2");
		Assert.True(Game.Shows("hud text \"000000\""));
	}

	[Fact]
	public void HudShowsScoreLevelCountsCrosshairAndMarkers()
	{
		Game.Start();
		Game.Play();
		var screen = Game.Screen();
		foreach (string item in new[] { "text \"000000\"", "text \"01\"", "text \"50\"", "text \"05\"", "text \"3\"", "crosshair", "lock_frame", "marker_red", "marker_blue" })
			Assert.Contains(screen, l => l.StartsWith("hud " + item));
		Assert.DoesNotContain(screen, l => l.StartsWith("hud lock_alarm"));
		Assert.Contains(screen, l => l.StartsWith("world player_ship (960 3"));
		foreach (string item in new[] { "fighter_D", "turret_D", "mine" })
			Assert.Contains(screen, l => l.StartsWith("world " + item));

		Enemy(0, 50, 0);
		Enemy(0, -50, 1);
		Enemy(-30, -50, 2);
		Game.Run("wait 0.1");
		// Each marker line carries a rectangle in parentheses; splitting on both brackets takes
		// the inner text, and its four numbers become x, y, width and height, so "(940 520 40 40)"
		// gives the centre (960, 540).
		var centres = Game.Screen().Where(l => l.StartsWith("hud marker_red")).Select(l => l.Split('(', ')')[1].Split(' ').Select(float.Parse).ToArray())
			.Select(r => new Vector2(r[0] + r[2] / 2, r[1] + r[3] / 2)).ToList();
		Assert.Equal(3, centres.Count);
		// Exactly one marker lies near the screen centre, matching the fighter placed 50 units
		// ahead.
		Assert.Single(centres, c => Mathf.Abs(c.x - 960) < 60 && Mathf.Abs(c.y - 540) < 60);
		// The two fighters behind the player must be pinned within 32 pixels of an edge, bounded
		// by 1888 and 1048.
		Assert.Equal(2, centres.Count(c => c.x <= 32 || c.x >= 1888 || c.y <= 32 || c.y >= 1048));
	}
}
