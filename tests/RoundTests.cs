/*
 * xUnit tests of a running level1 round: movement, car and garbage pools, the difficulty schedule,
 * shield and gun pickups, explosions, streaks and CollectItem's counting. Round brings a round of
 * the given type into Play; Active reads a type's in-use pool adapters straight from
 * prefabManager; Garbage, Made and NewCar supply items to collect, pickups and single cars at
 * chosen spots. Px turns a world position into the screen pixels Play's drag commands take, so a
 * drag can start on the person and end on an item.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
	static Level L { get { return Level.GetInstance(); } }

	// level1, then Play and Classic on the start and mode pages: a round under way.
	static Level Round(GameType type = GameType.Classic)
	{
		Play.Scene("level1", type);
		// The mode page starts Classic; another type starts as the start runs it, by the game's "Replay" key.
		if (type != GameType.Classic) PlayerPrefs.SetInt("Replay", 1);
		Play.Do("wait 1.1");
		if (type == GameType.Classic) Play.Do("tap 60 60", "tap 270 110");
		Play.Do("wait 1");
		Assert.Equal(type, L.gameType);
		Assert.Equal(GameState.Play, L.gameState);
		return L;
	}

	/// <summary>
	/// Screen x is world x / 0.08125 + 240 and screen y is 160 - world z / 0.08125, rounded: world
	/// (4.875, 0, -2.4375) gives "300 190"; world y is ignored.
	/// </summary>
	static string Px(Vector3 w) { return (w.x / 0.08125f + 240).ToString("0") + " " + (160 - w.z / 0.08125f).ToString("0"); }

	static List<ItemAdapter> Active(PrefabType type)
	{
		var pm = L.prefabManager;
		int slot = (int)type;
		// Scans only the first amounts[slot] adapters of the type's row, keeping those in use, in
		// pool order.
		return Enumerable.Range(0, pm.amounts[slot]).Select(j => pm.itemAdapters[slot, j]).Where(a => a.inUse).ToList();
	}

	// n garbage items, after a collection of another one, so none is the last collected.
	static Item[] Garbage(int n)
	{
		// Needs n + 1 active garbage items, or the index below throws.
		var g = Active(PrefabType.Garbage).Take(n + 1).Select(a => (Item)a.item).ToArray();
		L.CollectItem(g[n]);
		return g.Take(n).ToArray();
	}

	/// <summary>
	/// One 0.04 s step lets the pickup spawn; Single throws unless exactly one of the type is
	/// active.
	/// </summary>
	static Item Made(PrefabType type) { Play.Do("wait 0.04"); return (Item)Active(type).Single().item; }

	// A car made by the first lane's CarMaker, put at p; no other car is made, so none takes a freed pool slot.
	static Item NewCar(Vector3 p)
	{
		L.carsCanInstantiate = false;
		var m = ((CarControl)Object.FindObjectOfType(typeof(CarControl))).carMakers[0];
		m.StartCoroutine(m.CreateCar(null));
		L.lastCarItem.myTransform.position = p;
		return L.lastCarItem;
	}

	[Fact]
	public void RoundFollowsDragMakesAndEndsCarsAndCollectsAndExpiresGarbage()
	{
		var l = Round();
		var p = l.person.transform;
		float x = p.position.x;
		Play.Do("drag 230 160 290 160 0.5", "wait 0.3");
		// A 60 px drag is 60 * 0.08125 = 4.875 world units, inside the 3.5 to 6.5 band.
		Assert.InRange(p.position.x - x, 3.5f, 6.5f);

		Play.Do("wait 1");
		var car = Active(PrefabType.Car).First();
		l.carsCanInstantiate = false;
		Assert.Equal(Active(PrefabType.Car).Count, l.properties.numberOfCars[(int)CarType.Car]);
		Assert.Contains(l.lanes, ln => car.myTransform.parent == ln.transform);
		// The only Destroyer with positive z; a car 2 units short of it is ended within 0.3 s.
		var end = ((Destroyer[])Object.FindObjectsOfType(typeof(Destroyer))).Single(d => d.transform.position.z > 0).transform.position;
		car.myTransform.position = end - new Vector3(2, 0, 0);
		Play.Do("wait 0.3");
		Assert.False(car.inUse);
		// numberOfCars tracks the live cars: it still equals the active count after one has ended.
		Assert.Equal(Active(PrefabType.Car).Count, l.properties.numberOfCars[(int)CarType.Car]);

		// Nearest garbage to the person among those with |z| under 2.
		var g = Active(PrefabType.Garbage).Where(a => Mathf.Abs(a.myTransform.position.z) < 2).OrderBy(a => (a.myTransform.position - p.position).sqrMagnitude).First();
		int score = l.score;
		Play.Do("drag " + Px(p.position) + " " + Px(g.myTransform.position) + " 0.4", "show");
		Assert.True(l.score > score);
		Assert.True(Play.Saw("renderer Score (465,40) shows " + l.score));
		Assert.True(Play.Saw("renderer Points ("));

		var e = Active(PrefabType.Garbage).OrderBy(a => -(a.myTransform.position - p.position).sqrMagnitude).First();
		((ScoreTimer)e.GetComponent(typeof(ScoreTimer))).timeToLive = 1;
		score = l.score;
		for (int i = 0; i < 60 && e.inUse; i++) Play.Do("wait 0.02");
		Assert.False(e.inUse);
		Assert.Equal(score, l.score);
	}

	[Fact]
	public void ScheduleSetsSpeedCountsAndGarbageAndCollectionRaisesSpeed()
	{
		var l = Round();
		var pr = l.properties;
		Assert.Equal(new[] { 10, 0, 0 }, pr.maxNumberOfCars);
		Assert.Equal(20, pr.numberOfGarbage);
		Assert.Equal(20, Active(PrefabType.Garbage).Count);
		// GetActiveAdapters returns a null-padded array whose non-null prefix lists the same
		// adapters in the same order.
		Assert.Equal(Active(PrefabType.Garbage), l.prefabManager.GetActiveAdapters((int)PrefabType.Garbage).TakeWhile(a => a != null));
		Assert.Equal(0.05f, pr.speedIncreasePerCollection);
		// carSpeed is 7 plus 0.05 per collected item: after 4 items it is 7.2.
		Assert.Equal(7 + 0.05f * pr.itemsCollected, pr.carSpeed, 3);
		var g = Garbage(1);
		float speed = pr.carSpeed;
		l.CollectItem(g[0]);
		Assert.Equal(speed + 0.05f, pr.carSpeed, 3);
	}

	/// <summary>
	/// Each row sets itemsCollected and gives the schedule 0.6 s: maxNumberOfCars holds 10 cars
	/// plus the segway and biker limits, and inUse slots 5 and 8 count shield and mini-gun pickups.
	/// 34 is the first row with a segway, 35 adds a shield, 74 has three segways and a biker, 75
	/// adds a mini gun.
	/// </summary>
	[Theory]
	[InlineData(29, 0, 0, 0, 0)]
	[InlineData(34, 1, 0, 0, 0)]
	[InlineData(35, 1, 0, 1, 0)]
	[InlineData(74, 3, 1, 1, 0)]
	[InlineData(75, 3, 1, 1, 1)]
	public void ScheduleActsAtItsThresholds(int items, int segways, int bikers, int shields, int miniGuns)
	{
		var l = Round();
		l.properties.itemsCollected = items;
		Play.Do("wait 0.6");
		Assert.Equal(new[] { 10, segways, bikers }, l.properties.maxNumberOfCars);
		Assert.Equal(shields, l.prefabManager.inUse[5]);
		Assert.Equal(miniGuns, l.prefabManager.inUse[8]);
	}

	[Fact]
	public void ShieldPickupShieldsAndAShieldedPersonBlowsUpCars()
	{
		var l = Round();
		var p = l.person;
		l.MakeShield();
		// Dropping the pickup on the person collects it on the next step.
		Made(PrefabType.Shield).myTransform.position = p.transform.position;
		Play.Do("wait 0.04");
		Assert.Equal(PersonMode.Shilded, p.personMode);
		Assert.True(p.shieldRenderer.renderer.enabled);
		Assert.Empty(Active(PrefabType.Shield));

		int score = l.score, cars = l.properties.carsExploded;
		// One unit to the person's right, close enough to touch within one step.
		var car = NewCar(p.transform.position + new Vector3(1, 0, 0));
		Play.Do("wait 0.04");
		Assert.False(car.adapter.inUse);
		Assert.Equal(cars + 1, l.properties.carsExploded);
		Assert.True(l.score > score);
		Assert.NotEmpty(Active(PrefabType.MineExplosion));
		Assert.Equal(PersonMode.Shilded, p.personMode);
		Assert.Equal(GameState.Play, l.gameState);
	}

	// Classic waits 4 s before the blink, Blitz 2; a shield raised again drops the older timer.
	[Theory]
	[InlineData(GameType.Classic, 4f)]
	[InlineData(GameType.Blitz, 2f)]
	public void ShieldBlinksThenEndsAndOnlyTheNewestShieldEndsIt(GameType type, float wait)
	{
		var p = Round(type).person;
		var r = p.shieldRenderer.renderer;
		p.ChangeMode(PersonMode.Shilded);
		Play.Do("wait 1");
		p.ChangeMode(PersonMode.Shilded);
		// Timed from the second raise: the renderer must stay on until wait - 0.05 s, a hidden
		// frame after wait + 0.05 s counts as the blink, and the mode holds to wait + 1.45 s. Had
		// the first raise's timer ended the shield, it would drop 1 s before these checks allow.
		float t0 = Time.time;
		bool blinked = false;
		while (Time.time - t0 < wait + 1.6f)
		{
			float t = Time.time - t0;
			if (t < wait + 1.45f) Assert.Equal(PersonMode.Shilded, p.personMode);
			if (t < wait - 0.05f) Assert.True(r.enabled);
			if (t > wait + 0.05f && !r.enabled) blinked = true;
			Play.Do("wait 0.02");
		}
		Assert.True(blinked);
		Assert.Equal(PersonMode.Normal, p.personMode);
		Assert.False(r.enabled);
	}

	[Fact]
	public void GunPickupArmsAndItsBulletsBlowUpCars()
	{
		var l = Round();
		var p = l.person;
		l.MakeGun(GunType.MiniGun);
		Made(PrefabType.MiniGun).myTransform.position = p.transform.position;
		Play.Do("wait 0.04");
		Assert.True(p.armed);
		Assert.Equal(GunType.MiniGun, p.selectedGun);
		// Four units ahead of the person, in the gun's line of fire.
		var car = NewCar(p.transform.position + p.transform.forward * 4);
		int cars = l.properties.carsExploded;
		Play.Do("wait 0.12");
		Assert.True(p.skateboarder.gun1.enabled);
		Assert.True(Play.Saw("sound sfx_minigun"));
		Assert.NotEmpty(Active(PrefabType.Bullet));
		Play.Do("wait 0.2");
		Assert.False(car.adapter.inUse);
		Assert.Equal(cars + 1, l.properties.carsExploded);
		Assert.NotEmpty(Active(PrefabType.MineExplosion));
		Play.Do("wait 2");
		// A full burst is exactly 20 shots, after which the person is unarmed.
		Assert.Equal(20, Play.Log.Count(s => s.Contains("sound sfx_minigun")));
		Assert.False(p.armed);

		// A second pickup during a burst starts the burst again: one burst at a time, armed until it ends.
		l.MakeGun(GunType.MiniGun);
		Made(PrefabType.MiniGun).myTransform.position = p.transform.position;
		Play.Do("wait 0.5");
		l.MakeGun(GunType.MiniGun);
		Made(PrefabType.MiniGun).myTransform.position = p.transform.position;
		Play.Do("wait 0.04");
		int shots = Play.Log.Count(s => s.Contains("sound sfx_minigun"));
		Play.Do("wait 0.5");
		// 0.5 s into the restarted burst 4 or 5 shots have fired, and the restarted burst still
		// totals 20 from this count.
		Assert.InRange(Play.Log.Count(s => s.Contains("sound sfx_minigun")) - shots, 4, 5);
		Play.Do("wait 1.6");
		Assert.False(p.armed);
		Assert.Equal(shots + 20, Play.Log.Count(s => s.Contains("sound sfx_minigun")));
	}

	[Fact]
	public void HouseStopsABullet()
	{
		var l = Round();
		var house = ((House[])Object.FindObjectsOfType(typeof(House))).Single(h => h.transform.position.x < 0).transform.position;
		// Four units in +z from the left house and turned 180 degrees about y, so it faces -z,
		// toward the house.
		var b = l.prefabManager.Instantiate((int)PrefabType.Bullet, house + new Vector3(0, 0.5f, 4), Quaternion.Euler(0, 180, 0));
		((Item)b.item).bullet.Fire();
		Play.Do("wait 0.1");
		Assert.False(b.inUse);
		Assert.False(((Item)b.item).bullet.enabled);
	}

	[Fact]
	public void ExplosionChainsThroughCarsItReaches()
	{
		var l = Round();
		var am = l.achievementManager;
		// Three cars 3 units apart at z 2.5; only the first is exploded directly.
		var cars = new[] { 5, 8, 11 }.Select(x => NewCar(new Vector3(x, 0, 2.5f))).ToArray();
		int bombed = am.carBombed, exploded = l.properties.carsExploded;
		cars[0].car.Explode();
		Play.Do("wait 0.1");
		Assert.All(cars, c => Assert.False(c.adapter.inUse));
		// Only the two cars the blast reached add to carBombed and carsExploded; all three blasts
		// share one explosionId.
		Assert.Equal(bombed + 2, am.carBombed);
		Assert.Equal(exploded + 2, l.properties.carsExploded);
		var booms = Active(PrefabType.MineExplosion);
		Assert.Equal(3, booms.Count);
		Assert.Single(booms.Select(a => ((Item)a.item).mineExplosion.explosionId).Distinct());

		// Two blasts that reach one car in the same step collect it once; none goes off at its parking spot.
		Play.Do("wait 1.1");
		bombed = am.carBombed;
		cars = new[] { 5, 7, 9 }.Select(x => NewCar(new Vector3(x, 0, 2.5f))).ToArray();
		cars[0].car.Explode();
		cars[2].car.Explode();
		Play.Do("wait 0.1");
		// The middle car, reached by both blasts in one step, adds just 1.
		Assert.Equal(bombed + 1, am.carBombed);
		Assert.Equal(3, Active(PrefabType.MineExplosion).Count);
	}

	// Collections within streakInterval (2 s) grow the streak, which is the multiplier; a longer gap resets it.
	[Fact]
	public void StreakSetsMultiplierAndGreatRewardsPlayAtFiveToTwentyFive()
	{
		var l = Round();
		l.properties.numberOfGarbage = 0;
		var g = Garbage(2);
		// Over 2 s after Garbage's own collection, so the streak starts again at 1 on the first
		// collection below.
		Play.Do("wait 2.1");
		for (int i = 1; i <= 25; i++)
		{
			int score = l.score;
			// Alternating the two items avoids the repeat rule; 0.3 s apart, the i-th collection
			// sets multiplier i and adds i points, so the 3rd adds 3.
			l.CollectItem(g[i % 2]);
			Assert.Equal(i, l.properties.multiplier);
			Assert.Equal(score + i, l.score);
			Play.Do("wait 0.3");
		}
		Play.Do("wait 2");
		string[] vox = { "vox_great", "vox_awesome", "vox_insane", "vox_punk", "vox_eco_punk" };
		// Each of the five voice lines plays once, in this order, as the streak climbs from five
		// to twenty-five.
		Assert.Equal(vox, Play.Log.Select(s => vox.FirstOrDefault(v => s.Contains("sound " + v + " "))).Where(v => v != null));
		Play.Do("wait 2.1");
		// After 2 + 2.1 s without a collection the multiplier is back to 1.
		l.CollectItem(g[0]);
		Assert.Equal(1, l.properties.multiplier);
	}

	// Counted only in Play and the times-up sweep; the same item twice in a row counts once.
	[Theory]
	[InlineData(GameState.Play, 1)]
	[InlineData(GameState.TimesUp, 1)]
	[InlineData(GameState.Pause, 0)]
	[InlineData(GameState.Over, 0)]
	public void CollectItemCountsOnlyInPlayAndNotARepeat(GameState state, int counts)
	{
		var l = Round();
		var g = Garbage(2);
		int n = l.properties.itemsCollected;
		l.gameState = state;
		l.CollectItem(g[0]);
		// The same item again right away adds nothing.
		l.CollectItem(g[0]);
		Assert.Equal(n + counts, l.properties.itemsCollected);
		// Alternating counts both, for n + counts + 2 * counts in all.
		l.CollectItem(g[1]);
		l.CollectItem(g[0]);
		Assert.Equal(n + 3 * counts, l.properties.itemsCollected);
	}
}
