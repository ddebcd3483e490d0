/*
 * Checks the shared game rules one at a time against the started game, calling static managers and
 * unit methods directly after moving units to exact positions. The tests cover staggered
 * controller updates, deferred calls, destroy listeners, spawn-point lookup, object pools, target
 * and victim choice, the lock cone, sphere queries, bomb checks, bonus odds and the records table.
 * FightersD and Face give the shared setup: the non-static D units, and the player placed at a
 * point facing world +z.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
	static Unit[] FightersD()
	{
		return Unit.units.Where(u => u.command == Command.D && !u.isStatic).ToArray();
	}

	internal static void Face(Vector3 position)
	{
		Player._transform.position = position;
		// An identity rotation makes the player face +z, so test positions read as distance ahead
		// along z.
		Player._transform.rotation = Quaternion.identity;
	}

	[Fact]
	public void EventManagerCallsAPortionOfTheControllersEachFrameInTurn()
	{
		Game.Start();
		EventManager.InitActions();
		int[] calls = new int[100];
		for (int i = 0; i < calls.Length; i++)
		{
			// Copying i gives each lambda its own index; a captured loop variable would be shared
			// and end at 100, out of range.
			int n = i;
			EventManager.RegisterAction(() => calls[n]++, GameActionType.UpdateController);
		}
		EventManager.CallUpdateActions();
		// A single call runs 4 of the 100 controllers.
		Assert.Equal(4, calls.Sum());
		// 24 more calls make 25 in all, and 25 times 4 covers each controller exactly once.
		for (int f = 1; f < 25; f++) EventManager.CallUpdateActions();
		Assert.All(calls, c => Assert.Equal(1, c));
	}

	[Fact]
	public void DeferredCallsRunOnceTheirDelayHasPassedInPlayAndWaitWhilePaused()
	{
		Game.Start();
		Game.Play();
		List<int> calls = new List<int>();
		EventManager.DeferredCall(() => calls.Add(1), 0.5f);
		EventManager.DeferredCall(() => calls.Add(2), 0.5f);
		EventManager.DeferredCall(() => calls.Add(3), 1);
		// The two seconds spent paused must not count, so only 0.44 seconds pass, short of 0.5.
		Game.Run("key P", "wait 2", "key P", "wait 0.44");
		Assert.Empty(calls);
		Game.Run("wait 0.1");
		// At 0.54 seconds both half-second calls have run, in the order they were registered.
		Assert.Equal(new[] { 1, 2 }, calls);
		Game.Run("wait 0.5");
		Assert.Equal(new[] { 1, 2, 3 }, calls);
		// Clearing at 0.1 seconds drops the 0.5-second call before it fires.
		EventManager.DeferredCall(EventManager.ClearDeferredActions, 0.1f);
		EventManager.DeferredCall(() => calls.Add(4), 0.5f);
		Game.Run("wait 1");
		Assert.Equal(new[] { 1, 2, 3 }, calls);
	}

	[Fact]
	public void EveryDestroyActionIsHeardWhenOneRegistersOnAnotherUnit()
	{
		Game.Start();
		Game.Play();
		Unit fighter = FightersD()[0];
		List<int> heard = new List<int>();
		// The first handler adds a listener to a static unit in the middle of dispatch, and
		// handler 2 must still run afterwards.
		fighter.RegisterAction("Destroy", () => { heard.Add(1); Unit.units.First(u => u.isStatic).RegisterAction("Destroy", () => heard.Add(3)); });
		fighter.RegisterAction("Destroy", () => heard.Add(2));
		fighter.ApplyDamage(1000, null);
		Game.Run("wait 2.1");
		// The static unit is not destroyed, so 3 never appears.
		Assert.Equal(new[] { 1, 2 }, heard);
	}

	[Fact]
	public void ASideFindsItsOneFreeSpawnPointAmongMany()
	{
		Game.Start();
		CommandSpawnPoints d = UnitSpawnPoint.commands.First(c => c.command == Command.D);
		UnitSpawnPoint free = d.spawnPoints[2];
		d.spawnPoints[0].isAvailable = d.spawnPoints[1].isAvailable = false;
		free.isAvailable = true;
		while (d.spawnPoints.Count < 30) d.Add(d.spawnPoints[0]);
		// Twenty calls must all find that single free point.
		for (int i = 0; i < 20; i++) Assert.Equal(free, d.GetAvailableSpawnPoint());
	}

	[Fact]
	public void PoolsHandOutFreeObjectsTakeThemBackAndGrowWhenEmpty()
	{
		Game.Start();
		Game.Play();
		CachedCollection pool = GameManager.instance.GetComponent<CacheManager>().collections[1];
		Assert.Equal(3, pool.objects.Count);
		// Four requests against three free objects force the pool to grow by one.
		for (int i = 0; i < 4; i++) CacheManager.Create(pool.prefab, new Vector3(0, 500, 0), Quaternion.identity);
		Assert.Empty(pool.objects);
		Game.Run("wait 1.1");
		// After 1.1 seconds all four objects are back in the pool.
		Assert.Equal(4, pool.objects.Count);
	}

	[Fact]
	public void GetTargetTakesTheCheapestLiveEnemyByDistanceAngleAndAttackers()
	{
		Game.Start();
		Unit[] a = Unit.units.Where(u => u.command == Command.A && !u.isStatic).ToArray();
		Unit fighter = FightersD()[0];
		fighter._transform.position = new Vector3(0, 300, 0);
		fighter._transform.rotation = Quaternion.identity;
		a[0]._transform.position = new Vector3(0, 300, 100);
		a[1]._transform.position = new Vector3(0, 300, -60);
		a[2]._transform.position = new Vector3(0, 300, 1000);
		// a[0] is 100 ahead and a[1] is 60 behind; the one straight ahead wins over the nearer one
		// behind, and a[2] at 1000 loses on distance.
		Assert.Equal(a[0], fighter.GetTarget());
		a[0].enemyCount = 1;
		// A single attacker on a[0] makes the unit behind cheaper.
		Assert.Equal(a[1], fighter.GetTarget());
		a[1].destroyed = true;
		// Destroyed units are skipped, so a[0] is picked again despite its attacker.
		Assert.Equal(a[0], fighter.GetTarget());
	}

	[Fact]
	public void GetVictimTakesTheNearestEnemyOnTheLineOfFireShortOfObstacles()
	{
		Game.Start();
		Game.Play();
		Unit[] d = FightersD();
		// d[0] is straight ahead, d[1] is 8 units off the line, and d[2] is farther ahead.
		Face(new Vector3(0, 0, -150));
		d[0]._transform.position = new Vector3(0, 0, -88);
		d[1]._transform.position = new Vector3(8, 0, -108);
		d[2]._transform.position = new Vector3(0, 0, -140);
		float delay;
		Vector3 victim = Player._unit.GetVictim(Player._cannon.startPoint, 100, 5, 1 << 8, out delay);
		Assert.Equal(new Vector3(0, 0, -88), victim);
		Assert.Equal(0.6f, delay, 3);

		Face(new Vector3(-80, 0, -100));
		d[0]._transform.position = new Vector3(-80, 0, -8);
		victim = Player._unit.GetVictim(Player._cannon.startPoint, 100, 5, 1 << 8, out delay);
		// Nothing lies on the line before an obstacle at z = -15, so the result is that point with
		// a delay of 1.
		Assert.Equal(new Vector3(-80, 0, -15), victim);
		Assert.Equal(1, delay);
		d[1]._transform.position = new Vector3(-79, 0, -50);
		victim = Player._unit.GetVictim(Player._cannon.startPoint, 100, 5, 1 << 8, out delay);
		// d[1] is 1 unit off the line; the result is its point projected onto the line of fire, x
		// = -80, not its own x of -79.
		Assert.Equal(new Vector3(-80, 0, -50), victim);
	}

	[Fact]
	public void DetectUnitLocksTheBestUnitInTheConeAndLetsItGoOutside()
	{
		Game.Start();
		Game.Play();
		Unit[] d = FightersD();
		Face(Vector3.zero);
		d[0]._transform.position = new Vector3(0, 0, 100);
		d[1]._transform.position = new Vector3(10, 0, 50);
		d[2]._transform.position = new Vector3(0, 0, -50);
		// d[1] sits about 11.3 degrees off the nose, but d[0] dead ahead is chosen.
		Assert.Equal(d[0]._transform, Player._unit.DetectUnit(150, 20, false));
		d[1]._transform.rotation = Quaternion.identity;
		// With only the same side ahead of d[1], nothing is locked.
		Assert.Null(d[1].DetectUnit(150, 20, true));
		d[0]._transform.position = new Vector3(0, 0, 160);
		// With d[0] now beyond 150, this call releases it; the next call picks d[1].
		Player._unit.DetectUnit(150, 20, false);
		Assert.Equal(d[1]._transform, Player._unit.DetectUnit(150, 20, false));
		d[1]._transform.position = new Vector3(50, 0, 50);
		// At (50, 0, 50) d[1] is 45 degrees off the nose, outside the 20-degree cone.
		Assert.Null(Player._unit.DetectUnit(150, 20, true));
	}

	[Fact]
	public void OverlapSphereGivesAtMostFiveUnitsStrictlyInsideEndedByNull()
	{
		Game.Start();
		for (int u = 0; u < 7; u++) Unit.units[u]._transform.position = new Vector3(u, 300, 0);
		OverlapSphereResult[] found = Unit.OverlapSphere(new Vector3(0, 300, 0), 4);
		// A unit at distance 4 is excluded, so only distances 0 to 3 are strictly inside radius 4.
		Assert.Equal(new[] { 0f, 1, 2, 3 }, found.Take(4).Select(r => r.distance));
		Assert.Null(found[4]);
		// Seven units are inside radius 10, yet only five entries are returned.
		Assert.Equal(5, Unit.OverlapSphere(new Vector3(0, 300, 0), 10).Count(r => r != null));
	}

	[Fact]
	public void ActivatedBombFindsAnEnemyInsideTheRadiusOverSeveralCalls()
	{
		Game.Start();
		UnitsCollection enemies = Unit.GetEnemies(Command.D);
		Vector3 bomb = new Vector3(0, 300, 0);
		int index = 0;
		Unit last = enemies.units[enemies.units.Count - 1];
		last._transform.position = bomb + new Vector3(0, 0, 5.1f);
		// At 5.1, just outside radius 5, a full pass over every enemy never triggers.
		for (int i = 0; i < enemies.units.Count; i++) Assert.False(Unit.ActivatedBomb(bomb, 5, enemies, ref index));
		last._transform.position = bomb + new Vector3(0, 0, 4.9f);
		bool found = false;
		// The ref index carries the scan between calls, so a match at 4.9 turns up within one
		// pass.
		for (int i = 0; i < enemies.units.Count && !found; i++) found = Unit.ActivatedBomb(bomb, 5, enemies, ref index);
		Assert.True(found);
	}

	[Fact]
	public void BonusWeightsAreNormalisedAndPickedInProportion()
	{
		Game.Start();
		Bonus[] bonuses = GameManager.instance.GetComponent<BonusesManager>().bonuses;
		// The weights come out as 3, 2, 1 and 2 parts of 8, summing to one.
		Assert.Equal(new[] { 3 / 8f, 2 / 8f, 1 / 8f, 2 / 8f }, bonuses.Select(b => b.chance));
		Dictionary<CacheableObject, int> picks = bonuses.ToDictionary(b => (CacheableObject)b, b => 0);
		for (int i = 0; i < 8000; i++) picks[BonusesManager.GetRandomBonus()]++;
		// Over 8000 draws, each share must fall within 0.03 of its weight.
		foreach (Bonus b in bonuses) Assert.InRange(picks[b] / 8000f, b.chance - 0.03f, b.chance + 0.03f);
	}

	[Fact]
	public void RecordsKeepTheTenBestHighestFirstThroughTheFile()
	{
		Game.Start();
		foreach (int score in new[] { 50, 200, 10, 120 }) Records.SetRecord(Records.IsNewRecord(score), "p" + score, score);
		Assert.Equal(new[] { 200f, 120, 50, 10 }, Records.items.Select(r => r.score));
		// A tie goes after the existing 120, at index 2.
		Assert.Equal(2, Records.IsNewRecord(120));
		for (int i = 0; i < 6; i++) Records.SetRecord(Records.IsNewRecord(5), "low", 5);
		// The table is full at ten entries, and 5 does not beat the lowest, so the result is -1.
		Assert.Equal(-1, Records.IsNewRecord(5));
		Records.SetRecord(Records.IsNewRecord(300), "top", 300);
		// Adding 300 makes eleven, and one "low" entry is dropped.
		Assert.Equal(10, Records.items.Count);
		Records.SaveRecords();
		Records.items.Clear();
		Records.LoadRecords();
		// Saving, clearing and loading must give back the same names in the same order.
		Assert.Equal("top p200 p120 p50 p10 low low low low low", string.Join(" ", Records.items.Select(r => r.userName)));
		Assert.Equal(300, Records.items[0].score);
	}
}
