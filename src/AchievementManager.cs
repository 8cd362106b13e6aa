/*
 * Tracks one run's gameplay counters and turns them into achievement unlocks. Start registers the
 * static instance, takes the Level on the same GameObject, builds the id table with every flag
 * cleared, then Restart zeroes the run counters and adds one to the static gamesPlayed.
 * FoodCollected and CarCollected record a timestamp relative to level.startTime and drive the
 * streak logic, which sets the level multiplier and plays rewards. UpdateAchievements checks
 * score, games-played and cars-exploded thresholds and reports unlocked ids. Each flag check is
 * guarded by its own current value, so a flag that is set stays set.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AchievementManager : MonoBehaviour
{
	public static  AchievementManager instance;

	/// <summary>
	/// Static, so the count lasts across scenes and instances; the Restart call in Start counts the
	/// first game too.
	/// </summary>
	public static  int gamesPlayed;
	public        int carBombed;
	public        int segwaysKilled;
	
	public    float[] foodCollectedTimes; 
	public    int     foodCollected;

	Level level;
	
	
	public    String[]      achievementStrings;
	public    bool[]        achievementUnlocked;	
	public 	  GreatReward   greatReward;

	public int streak;

	/// <summary>
	/// Cars sharing one explosion id are counted together: ids 7, 7, 9 give counts 1, 2, 1.
	/// </summary>
	int lastExplosionId = -1;
	int explosionCount =0;
	
	public static AchievementManager GetInstance()
	{
		if (instance ==null)
			print ("No OpenFeint Manager on scene!");
		return instance;
	}
	
	public void Start()
	{
		if (instance!=null)
			print ("More than one instances of AchievementManager Manager!!!!! should be a singleton!");
		
		instance = this;

		level = (Level)GetComponent (typeof(Level));
		
		SetAchievements();
		Restart ();
	}
	
	public      void        Restart    ()
	{
		// One slot per collected item; foodCollected is the next free index.
		foodCollectedTimes			= new float[2000];
		gamesPlayed					+= 1;
		carBombed					= 0;
		segwaysKilled				= 0;
		foodCollected				= 0;
		streak						= 0;
		lastExplosionId				= -1;
		explosionCount				= 0;
	}
	
	public      void        SetAchievements    ()
	{
		// Each entry's position matches the unlock flag of the same index.
		achievementStrings	= new String[]{ 	"28783",	//0
												"28793",	//1
												"28803",	//2
												"28813",	//3
												"28823",	//4
												"28833",	//5
												"28843",	//6
												"28853",	//7	
												"28863",	//8	
												"28873",	//9
												"30103",	//10
												"30113",	//11
												"30123",	//12
												"30133",	//13
												"104593"};	//14
		
		achievementUnlocked 	= new bool[achievementStrings.Length];
		
		for (var i = 0; i<achievementUnlocked.Length; i++)
			achievementUnlocked[i] = false;
	}
	
	public      void        UpdateAchievements    ()
	{
		print ("Updating Achievements");
		
		
		CheckAcievments ();
		
		
		
		// The bound matches the table's 15 entries; every unlocked id is reported on each call,
		// including ones reported before.
		for (var i = 0; i<15; i++)
		{
			if (achievementUnlocked[i])
			{
				OpenFeint.singleton.unlockAchievement (achievementStrings[i]);
			}
		}
	}
	
	
	public      void        BombedCar     (Car car, int explosionId)
	{
		carBombed		+= 1;
		if (car.carType == CarType.Segway)
			segwaysKilled += 1;
		
		if (lastExplosionId != (explosionId))
		{
			explosionCount = 1;
			lastExplosionId = explosionId;
		}
		else
			explosionCount += 1;
	}
	
	public      void        FoodCollected (Food food)
	{
		// Time is taken from the level's start, so streak gaps compare times from the same run.
		foodCollectedTimes[foodCollected]	= Time .time - level.startTime;
		foodCollected						+= 1;
		
		CheckForSpeedAchievements ();
	}
	
	
	public      void        CarCollected  (Car car)
	{
		foodCollectedTimes[foodCollected]	= Time .time - level.startTime;
		foodCollected						+= 1;

		CheckForSpeedAchievements ();
	}


	public void CheckAcievments()
	{

		if (! achievementUnlocked[0])
			achievementUnlocked[0] = true;
		
		if (! achievementUnlocked[12])
			achievementUnlocked[12] = gamesPlayed > 20;
		if (! achievementUnlocked[13])
			achievementUnlocked[13] = gamesPlayed > 50;
		if (! achievementUnlocked[14])
			achievementUnlocked[14] = gamesPlayed > 100;
		
		if (! achievementUnlocked[2])
			achievementUnlocked[2] = level .score > 1000;
		
		if (! achievementUnlocked[3])
			achievementUnlocked[3] = level .score > 2000;
		
		if (! achievementUnlocked[4])
			achievementUnlocked[4] = level .score > 3000;
		
		if (! achievementUnlocked[1])
			achievementUnlocked[1] = level.properties .carsExploded >= 1;
		
		if (! achievementUnlocked[9])
			achievementUnlocked[9] = level .properties .carsExploded >= 25;

		if (! achievementUnlocked[10])
			achievementUnlocked[10] = level .properties .carsExploded>= 50;
		
		if (! achievementUnlocked[11])
			achievementUnlocked[11] = level .properties .carsExploded >= 100;

	}

	/// <summary>
	/// Waits five seconds and hides the labeler only if nothing else was collected meanwhile, as
	/// foodCollected still equals the count passed in.
	/// </summary>
	public IEnumerator CheckIfLablerShouldHide(int i)
	{
		yield return new WaitForSeconds (5);
		
		if (!level.multiLabeler.isHidden)
		{
			if (foodCollected == i )
			{	
				level.multiLabeler.Hide ();
			}
		}
	}
	
	public void CheckForTrick (int i)
	{

	}
	
	public void CheckForSpeedAchievements ()
	{
		if (foodCollected >= 1)
		{
			// The streak resets unless the last two pickups fell within streakInterval; the first
			// pickup always resets it, since fewer than two are recorded.
			if ( ! CheckCollected(2, level.properties.streakInterval ) )
			{
				streak = 1;
				level.properties.multiplier = 1;
			}
			else
				streak +=1;
			
			if (! achievementUnlocked[5])
				achievementUnlocked[5] = streak >= 10;
			if (! achievementUnlocked[6])
				achievementUnlocked[6] = streak >= 15;
			
			if (! achievementUnlocked[7])
				achievementUnlocked[7] = streak >= 20;
			
			if (! achievementUnlocked[8])
				achievementUnlocked[8] = streak >= 25;
	
			StartCoroutine(CheckIfLablerShouldHide (foodCollected ));
	
			level .properties.multiplier = streak;
			
			CheckForTrick (streak);
			
			// Reward levels 4 to 0 fire only on exact streak values, so each plays once as the
			// streak climbs.
			if (streak == 25)
			{
				greatReward.StartCoroutine (greatReward.Play(4));
				// Adds 0 or 1 to Reward, so Reward or Reward1, as Range with ints excludes the upper bound.
				level.person.skateboarder.Play( SkaterAnimation.Reward + UnityEngine .Random .Range(0,2));
			}
			else if (streak == 20)
				greatReward.StartCoroutine (greatReward.Play(3));
			else if (streak == 15)
				greatReward.StartCoroutine (greatReward.Play(2));
			else if (streak == 10)
				greatReward.StartCoroutine (greatReward.Play(1));
			else if (streak == 5)
				greatReward.StartCoroutine (greatReward.Play(0));
		}
	}
	
	public bool CheckCollected(int amount, float inTime)
	{
		if (foodCollected<amount  )
			return  false;
		
		// Compares the newest time with the one amount items back: with times 4.0 and 5.5 and
		// inTime 1.0, the gap 1.5 is larger, so this returns false.
		if (foodCollectedTimes[foodCollected-1 ]  - foodCollectedTimes[foodCollected -amount] > inTime)
			return false;
		
		return true;
	}
}
