/*
 * Plays battle scenarios end to end and checks the results on unit health, positions, scores,
 * bonuses, mines, difficulty and cache lists. Every test first calls Game.Start, which resets the
 * game's statics, and then Game.Play, which leaves the start menu and enters play. Time then
 * advances only through Game.Run waits or through Game.Until, which runs 0.02 s frames until its
 * condition holds. The First helper picks a unit for a test, and Hold pins a fighter in place so
 * the checks do not depend on where it flies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Gives the first unit in Unit.units with the given command and isStatic flag, skipping the
	/// player's own unit. Linq's First throws if no unit matches.
	/// </summary>
	static Unit First(Command command, bool isStatic)
	{
		return Unit.units.First(u => u.command == command && u.isStatic == isStatic && u != Player._unit);
	}

	/// <summary>The fighter held still at a point, its AI off.</summary>
	internal static void Hold(Unit unit, Vector3 position)
	{
		// Both velocities are zeroed because the Rigidbody stub moves the position by velocity on
		// every fixed step, so a unit left with its speed would drift away from the given point.
		unit.GetComponent<AIFighter>().enabled = false;
		unit._transform.position = position;
		unit._rigidbody.velocity = Vector3.zero;
		unit._rigidbody.angularVelocity = Vector3.zero;
	}

	[Fact]
	public void DestroyedUnitsExplodeLaterFightersRespawnAtTheirSideTurretsAfterTenSeconds()
	{
		Game.Start();
		Game.Play();
		// This list is read live, so counting it after the death shows the objects that the death
		// created in this collection.
		List<CacheableObject> explosions = GameManager.instance.GetComponent<CacheManager>().collections[0].objects;
		Unit fighter = First(Command.D, false);
		fighter.ApplyDamage(1000, null);
		float dead = Time.time;
		// Until runs at most 2.1 × 50 = 105 frames. The range check then requires the score to
		// arrive between 0.5 s and 2.05 s after the damage.
		Game.Until(() => GameManager.CommandAScore == 1, 2.1f);
		Assert.InRange(Time.time - dead, 0.5f, 2.05f);
		Assert.Equal(19, explosions.Count);
		Assert.Equal(fighter.maxHealth, fighter.health);
		// Full health and a z between 140 and 150 show that the same fighter object was reset and
		// placed again.
		Assert.InRange(fighter._transform.position.z, 140, 150);

		First(Command.A, false).ApplyDamage(1000, null);
		Unit turret = First(Command.D, true);
		RulesTests.Face(turret._transform.position + new Vector3(0, 0, -35));
		Game.Run("touch 1770 150 75", "wait 1.5");
		Assert.Equal(0, turret.health);
		Game.Until(() => !turret._gameObject.activeSelf, 2.1f);
		// realtimeSinceStartup grows by 0.02 s every frame whatever timeScale is, so the respawn
		// delay is measured in frames actually run.
		float gone = Time.realtimeSinceStartup;
		Player._transform.position = new Vector3(0, 0, -150);
		Player._transform.rotation = Quaternion.LookRotation(-Vector3.forward);
		Assert.Equal(1, GameManager.CommandDScore);
		Assert.Equal(2, GameManager.CommandAScore);
		// The player's score must equal the turret's maximum health to 3 decimal places.
		Assert.Equal(turret.maxHealth, GameManager.playerScore, 3);
		Game.Until(() => turret._gameObject.activeSelf, 11);
		// 11 s allows at most 550 frames, and the range of 9.9 to 10.1 s allows 5 frames either
		// side of a 10 s respawn.
		Assert.InRange(Time.realtimeSinceStartup - gone, 9.9f, 10.1f);
		Assert.Equal(turret.maxHealth, turret.health);
	}

	[Fact]
	public void PlayersKillDropsABonusEachKindGivesItsPartOnContactAndAnUntouchedOneGoes()
	{
		Game.Start();
		Game.Play();
		// Collects the Bonus objects from every cache collection, not just one, so a drop of any
		// kind is seen.
		List<Bonus> bonuses = GameManager.instance.GetComponent<CacheManager>().collections.SelectMany(c => c.objects).OfType<Bonus>().ToList();
		First(Command.D, false).ApplyDamage(1000, null);
		Game.Run("wait 2.1");
		// The kill with a null attacker must leave every bonus inactive. Only the kill credited to
		// Player._unit below is expected to drop one.
		Assert.DoesNotContain(bonuses, b => b._gameObject.activeSelf);
		PlayTests.Enemy(0, 30).ApplyDamage(1000, Player._unit);
		Game.Until(() => bonuses.Any(b => b._gameObject.activeSelf), 2.1f);
		// Single throws unless exactly one bonus is active.
		Bonus dropped = bonuses.Single(b => b._gameObject.activeSelf);
		var screen = Game.Screen();
		// Takes the text between the first '(' and the first ')' of the bonus line. For example,
		// "world bonus_x (10, 0, 30)" gives "10, 0, 30". The explosion line must then carry the
		// same position text.
		string spot = screen.Single(l => l.StartsWith("world bonus_")).Split(')')[0].Split('(')[1];
		Assert.Contains(screen, l => l.StartsWith("world explosion (" + spot + ")"));

		Player._cannon.ammoCount = 95;
		Player._rocketLauncher.ammoCount = 1;
		Player._unit.livesCount = 8;
		Player._unit.health = 50;
		foreach (Bonus prefab in GameManager.instance.GetComponent<BonusesManager>().bonuses)
		{
			// Each prefab is created at x = 200 on the player's z. The player is set onto it for
			// 0.04 s, which is two frames, and then lifted 50 units so the overlap ends. Because
			// the physics stub raises a trigger only on a new overlap, the next bonus at the same
			// spot still fires.
			Vector3 place = new Vector3(200, 0, Player._transform.position.z);
			CacheManager.Create(prefab, place, Quaternion.identity);
			Player._transform.position = place;
			Game.Run("wait 0.04");
			Player._transform.position = place + new Vector3(0, 50, 0);
			Game.Run("wait 0.04");
		}
		// The starting values of 95, 1, 8 and 50 must become 99, 6, 9 and full health after one
		// pass over every bonus kind.
		Assert.Equal(99, Player._cannon.ammoCount);
		Assert.Equal(6, Player._rocketLauncher.ammoCount);
		Assert.Equal(9, Player._unit.livesCount);
		Assert.Equal(Player._unit.maxHealth, Player._unit.health);
		Assert.True(dropped._gameObject.activeSelf);
		Game.Run("wait 15");
		// The dropped bonus was never touched, so it stays active until the 15 s wait has passed.
		Assert.False(dropped._gameObject.activeSelf);
	}

	[Fact]
	public void AnEnemyNearTheMinesBlowsThemAndTheyReArmOutOfSightFifteenSecondsLater()
	{
		Game.Start();
		Game.Play();
		// Game.Find throws if no scene object has this name.
		GameObject mines = Game.Find("MinesD");
		float health = Player._unit.health;
		Player._transform.position = mines.transform.position + new Vector3(0, 0, -4);
		Game.Run("wait 0.2");
		Assert.False(mines.activeSelf);
		Assert.True(Player._unit.health < health);

		Player._transform.position = new Vector3(0, 0, -150);
		Player._transform.rotation = Quaternion.LookRotation(-Vector3.forward);
		// The checks at 14.5 s and 15.5 s after the player moves away bracket the fifteen-second
		// re-arm.
		Game.Run("wait 14.5");
		Assert.False(mines.activeSelf);
		Game.Run("wait 1");
		Assert.True(mines.activeSelf);
		Player._transform.position = new Vector3(0, 0, -250);
		Game.Run("wait 0.5");
		Assert.False(mines.activeSelf);
	}

	[Fact]
	public void EveryHundredAndFiftyPointsRaiseTheLevelAndWakeOneUnitOfEachList()
	{
		Game.Start();
		Game.Play();
		DifficultyManager difficulty = DifficultyManager.manager;
		List<GameObject>[] lists = { difficulty.dynamicUnitsA, difficulty.staticUnitsA, difficulty.dynamicUnitsD, difficulty.staticUnitsD };
		List<GameObject> asleep = lists.SelectMany(l => l).ToList();
		Player._unit.ApplyDamage(1000, null);
		Game.Until(() => Player._unit.livesCount == 2, 2.1f);
		// 151 is the first whole score above 150.
		GameManager.playerScore = 151;
		Game.Run("wait 0.1");
		Assert.Equal(2, difficulty.level);
		foreach (List<GameObject> list in lists)
			Assert.Equal(14, list.Count);
		List<GameObject> woken = asleep.Where(o => o.activeSelf).ToList();
		// Four woken objects across the four lists means one woke from each list.
		Assert.Equal(4, woken.Count);
		Vector3[] places = woken.Select(o => o.transform.position).ToArray();
		Game.Until(() => GameManager.gameState == GameState.StartDialog, 1.1f);
		Assert.True(Game.Shows("You are ready?!"));
		// Exactly two of the woken objects carry AIFighter and have moved more than 5 units from
		// where they woke.
		Assert.Equal(2, woken.Count(o => o.GetComponent<AIFighter>() != null && (o.transform.position - places[woken.IndexOf(o)]).magnitude > 5));
		Game.Run("click GOOO!!!", "wait 1.2");
		Assert.True(Game.Shows("hud text \"02\""));
		Unit target = First(Command.D, true);
		target.ApplyDamage(16, null);
		// The expected health is 100 − 16 × (0.5 + 0.5 × 2 / 16) = 100 − 16 × 0.5625 = 91.
		Assert.Equal(100 - 16 * (0.5f + 0.5f * 2 / 16), target.health, 3);
	}

	[Fact]
	public void ALostLifeRespawnsThePlayerASecondLaterWithTheStartDialogAndTheHudHidden()
	{
		Game.Start();
		Game.Play();
		Player._unit.ApplyDamage(1000, null);
		Game.Until(() => Player._unit.livesCount == 2, 2.1f);
		// The model stays hidden during the dead second and comes back with the start dialog.
		Assert.False(Player._player.model.activeSelf);
		Game.Until(() => GameManager.gameState == GameState.StartDialog, 1.1f);
		Assert.True(Player._player.model.activeSelf);
		Assert.Equal(Player._unit.maxHealth, Player._unit.health);
		var screen = Game.Screen();
		Assert.Contains(screen, l => l.Contains("You are ready?!"));
		Assert.DoesNotContain(screen, l => l.StartsWith("hud crosshair"));
		Game.Run("click GOOO!!!", "wait 1.2");
		Assert.True(Game.Shows("hud text \"2\""));
	}

	[Fact]
	public void FightersTakeTheirTargetsDropThemWhenTheyDieAndFight()
	{
		Game.Start();
		Game.Play();
		Game.Run("wait 1");
		// After 1 s of play, enemyCount summed over all units is 5.
		Assert.Equal(5, Unit.units.Sum(u => u.enemyCount));
		Unit target = Unit.units.First(u => u.enemyCount > 0 && u != Player._unit);
		target.ApplyDamage(1000, null);
		// Waits until the target is live again, at most 105 frames.
		Game.Until(() => !target.destroyed, 2.1f);
		Assert.Equal(0, target.enemyCount);
		Game.Run("wait 1");
		Assert.Equal(5, Unit.units.Sum(u => u.enemyCount));
		Game.Run("wait 30");
		Assert.True(GameManager.CommandAScore + GameManager.CommandDScore > 1);
	}

	[Fact]
	public void TurretAimsAndFiresAtUnitsInRangeAndStopsWhileDead()
	{
		Game.Start();
		Game.Play();
		// Pins every D fighter where it stands, so only the turret can be hitting the A fighter.
		foreach (Unit d in Unit.units.Where(u => u.command == Command.D && !u.isStatic)) Hold(d, d._transform.position);
		Unit turret = First(Command.D, true);
		Unit fighter = First(Command.A, false);
		Hold(fighter, turret._transform.position + new Vector3(50, 0, 0));
		// Health of 10000 keeps the fighter alive, so any loss shows that the turret fired.
		fighter.health = 10000;
		Game.Run("wait 3");
		Assert.True(fighter.health < 10000);
		Assert.True(Vector3.Angle(turret._transform.forward, fighter._transform.position - turret._transform.position) < 10);

		turret.ApplyDamage(1000, null);
		Game.Run("wait 2.1");
		fighter.health = 10000;
		Game.Run("wait 7");
		// No damage between 2.1 s and 9.1 s after the turret died. By 13.1 s the turret has fired
		// again, which fits a 10 s respawn.
		Assert.Equal(10000, fighter.health);
		Game.Run("wait 4");
		Assert.True(fighter.health < 10000);
	}
}
