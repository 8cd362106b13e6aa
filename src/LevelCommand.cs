/*
 * Runs a difficulty schedule for a level. At start it fills three parallel arrays with threshold,
 * action and value entries chosen by game type. A coroutine then walks those entries in order and
 * applies each one to the shared LevelProperties once the item count, scaled by
 * difficultyMultiplier, reaches the entry's threshold. SetValue appends entries through the ind
 * cursor, DoAction turns one entry into property changes or calls on Level, and Restart rewinds
 * both cursors. Start must run SetValues before the coroutine, because the coroutine reads the
 * filled arrays.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang;

[Serializable]
public class LevelCommand : MonoBehaviour
{
	/// <summary>
	/// Slot i of actions, collected and values together form one schedule entry; actions and values
	/// hold 400 slots while collected holds 1000.
	/// </summary>
	public LevelAction[] actions;
	/// <summary>
	/// Item-count thresholds, which each schedule keeps nondecreasing, because UpdateActions stops
	/// at the first entry whose threshold is still above the count; slots that are never filled
	/// stay 0.
	/// </summary>
	public int[] collected;
	public float[] values;
	private Level level;
	private LevelProperties properties;
	private int lastActionMade =- 1;
	private int collectedIndex = 0;
	/// <summary>
	/// Cap on collectedIndex * difficultyMultiplier; once that product passes it, UpdateActions
	/// ends.
	/// </summary>
	private int maxDifficulty = 1000;
	private bool inTimesUpState;
	/// <summary>
	/// Scales itemsCollected before it is compared with thresholds: at 2, an entry at 30 fires
	/// after 15 items, since 15 * 2 reaches 30. Blitz resets it to 1.
	/// </summary>
	public float difficultyMultiplier = 1;
	/// <summary>
	/// The order matters here: properties comes from level, and SetValues reads level.gameType
	/// before the coroutine reads the arrays.
	/// </summary>
	public void Start(){level = Level.GetInstance();properties = level.properties;SetValues();StartCoroutine(UpdateActions());}
	/// <summary>
	/// Time Bend uses the Classic schedule unchanged.
	/// </summary>
	public void SetTimeBendValues(){SetClassicValues();}
	/// <summary>
	/// Entries at threshold 0 set the opening caps, speed and garbage. For example, (30,
	/// NumberOfSegways, 1) raises the segway cap to 1 once 30 items are counted at multiplier 1,
	/// and the closing (1000, None) entry does nothing when reached.
	/// </summary>
	public void  SetClassicValues(){SetValue(00,LevelAction.NumberOfCars,10);SetValue(00,LevelAction.NumberOfSegways,0);SetValue(00,LevelAction.NumberOfBikers,0);SetValue(00,LevelAction.NumberOfGarbage,20);SetValue(00,LevelAction.SetSpeed,7);SetValue(00,LevelAction.SpeedModifier,0.05f);SetValue(10, LevelAction.NumberOfCars, 10);SetValue(30, LevelAction.NumberOfSegways, 1);SetValue(35, LevelAction.DistributeShield, 0);SetValue(40, LevelAction.NumberOfSegways, 2);SetValue(50, LevelAction.NumberOfBikers, 1);SetValue(70, LevelAction.NumberOfSegways, 3);SetValue(75, LevelAction.DistributeGun,2);SetValue(80, LevelAction.NumberOfSegways, 3);SetValue(80, LevelAction.NumberOfBikers, 4);SetValue(110, LevelAction.NumberOfSegways, 6);SetValue(120, LevelAction.NumberOfSegways, 7);SetValue(120, LevelAction.NumberOfBikers, 5);SetValue(130, LevelAction.NumberOfBikers, 0);SetValue(130, LevelAction.NumberOfSegways, 8);SetValue(140, LevelAction.NumberOfSegways, 9);SetValue(150, LevelAction.NumberOfSegways, 10);SetValue(155, LevelAction.DistributeShield, 2);SetValue(200, LevelAction.NumberOfBikers, 4);SetValue(210, LevelAction.DistributeGun,3);SetValue(220, LevelAction.NumberOfBikers, 0);SetValue(250, LevelAction.NumberOfBikers, 5);SetValue(255, LevelAction.DistributeShield, 1);SetValue(260, LevelAction.NumberOfBikers, 0);SetValue(320, LevelAction.NumberOfBikers, 5);SetValue(600, LevelAction.DistributeGun, 2);SetValue(800, LevelAction.DistributeGun,3);SetValue(1000, LevelAction.None, 0);		


	}
	
	// ACTUALLY LEVEL A, BUT WE'RE NOT USING IN THIS VERSION
	public void SetClassicValuesA(){
		// Starts with 4 cars and speed 5, then raises the car cap by 2 every 10 items until it
		// reaches 10 at 30.
		SetValue(00,LevelAction.NumberOfCars,4);
			SetValue(00,LevelAction.NumberOfSegways,0);
			SetValue(00,LevelAction.NumberOfBikers,0);
			SetValue(00,LevelAction.NumberOfGarbage,20);
			SetValue(00,LevelAction.SetSpeed,5);
			SetValue(00,LevelAction.SpeedModifier,0.0666f);
			// Sets numberOfFoodsBeforeWeapon to 350; the entry at 140 lowers it to 160.
			SetValue(00,LevelAction.DistributeShieldEvery,350);

			SetValue(10, LevelAction.NumberOfCars, 6);
			SetValue(20, LevelAction.NumberOfCars, 8);
			SetValue(30, LevelAction.NumberOfCars, 10);
			SetValue(30,LevelAction.SetSpeed,6);
			SetValue(30,LevelAction.SpeedModifier,0.01f);
			
			SetValue(40, LevelAction.DistributeShield, 1);
			SetValue(40, LevelAction.NumberOfSegways, 2);
			
			
			SetValue(50, LevelAction.NumberOfBikers, 1);
			
			SetValue(55, LevelAction.NumberOfBikers, 0);
			
			SetValue(70, LevelAction.NumberOfSegways, 3);
			
			SetValue(70, LevelAction.DistributeGun, 1);
			SetValue(80, LevelAction.NumberOfSegways, 2);
			SetValue(80, LevelAction.NumberOfBikers, 2);
			
			SetValue(85, LevelAction.NumberOfBikers, 0);
			
			SetValue(110, LevelAction.NumberOfSegways, 6);
			SetValue(120, LevelAction.NumberOfSegways, 7);
			SetValue(120, LevelAction.DistributeGun, 2);
			SetValue(120, LevelAction.NumberOfBikers, 3);
			
			SetValue(130, LevelAction.NumberOfBikers, 0);
			SetValue(130, LevelAction.NumberOfSegways, 8);
			SetValue(140, LevelAction.NumberOfSegways, 9);
			SetValue(140, LevelAction.DistributeShieldEvery, 160);
			SetValue(150, LevelAction.NumberOfSegways, 10);
			
			SetValue(180, LevelAction.NumberOfBikers, 4);
			SetValue(200, LevelAction.NumberOfBikers, 0);
			SetValue(200, LevelAction.DistributeGun,3);
			SetValue(250, LevelAction.NumberOfBikers, 5);
			
			SetValue(260, LevelAction.NumberOfBikers, 0);
			
			
			SetValue(350, LevelAction.DistributeGun, 1);
			SetValue(350, LevelAction.NumberOfBikers, 5);
			SetValue(360, LevelAction.NumberOfBikers, 5);
			SetValue(450, LevelAction.NumberOfBikers, 5);
			
			SetValue(600, LevelAction.DistributeGun, 2);
			SetValue(800, LevelAction.DistributeGun,3);
			SetValue(1000, LevelAction.None, 0);	
	}
	
	/// <summary>
	/// As in Classic, each entry's threshold is no lower than the one before it.
	/// </summary>
	public void SetBlitzValues(){SetValue(00,LevelAction.NumberOfCars,10);SetValue(00,LevelAction.NumberOfSegways,0);SetValue(00,LevelAction.NumberOfBikers,0);SetValue(00,LevelAction.NumberOfGarbage,20);	SetValue(00,LevelAction.SetSpeed,7);SetValue(00,LevelAction.SpeedModifier,0.07f);SetValue(10, LevelAction.NumberOfCars, 10);SetValue(30, LevelAction.NumberOfSegways, 1);SetValue(40, LevelAction.NumberOfSegways, 2);SetValue(40, LevelAction.DistributeShield,0);SetValue(50, LevelAction.NumberOfBikers, 1);SetValue(70, LevelAction.DistributeGun,2);SetValue(70, LevelAction.NumberOfSegways,3);SetValue(80, LevelAction.NumberOfSegways, 3);SetValue(80, LevelAction.NumberOfBikers, 4);SetValue(100,LevelAction.DistributeGun,2);SetValue(110, LevelAction.NumberOfSegways, 6);SetValue(120, LevelAction.NumberOfSegways, 7);SetValue(120, LevelAction.NumberOfBikers, 5);SetValue(130, LevelAction.NumberOfSegways, 8);SetValue(140, LevelAction.NumberOfSegways, 9);SetValue(150, LevelAction.NumberOfSegways, 10);SetValue(180, LevelAction.NumberOfBikers, 4);SetValue(200, LevelAction.NumberOfBikers, 0);SetValue(250, LevelAction.NumberOfBikers, 5);SetValue(260, LevelAction.NumberOfBikers, 0);SetValue(350, LevelAction.DistributeGun, 1);SetValue(350, LevelAction.NumberOfBikers, 5);SetValue(360, LevelAction.NumberOfBikers, 5);SetValue(450, LevelAction.NumberOfBikers, 5);SetValue(600, LevelAction.DistributeGun, 2);SetValue(800, LevelAction.DistributeGun,3);SetValue(1000, LevelAction.None, 0);}
	public void SetValues(){
		// ind is not reset here, so a second call would write the schedule into the new arrays from the old ind on, leaving empty entries before it.
		actions = new LevelAction[400];
		collected = new int[1000];
		values = new float[400];
		// Any other game type adds no entries, so every collected slot stays 0.
		GameType gt = level.gameType;
		if(gt == GameType.Classic){
			SetClassicValues();
		}else if(gt == GameType.Blitz){
			SetBlitzValues();
		}else if(gt == GameType.TimeBend){
			SetTimeBendValues();
		}
	}
	
	public IEnumerator UpdateActions(){
		// level is a Unity object, so this waits one frame at a time until it exists.
		while(!level){
			yield return null;
		}
		
		if(level.gameType == GameType.Blitz){
			difficultyMultiplier = 1;
		}
		// Loops while properties exists; once it is destroyed, the coroutine ends.
		while(properties){
			// This stops the coroutine once the scaled index goes past maxDifficulty. With
			// multiplier 1 the index ends at the array's end, 1000, and the coroutine waits there.
			if(collectedIndex * difficultyMultiplier > maxDifficulty){
				yield break;
			}
			// Fires every entry whose threshold has been reached, one per frame because of the
			// yield inside the loop. At start, for example, the six Classic entries at 0 apply
			// over six frames.
			while(collectedIndex < collected.Length && collected[collectedIndex] <= properties.itemsCollected * difficultyMultiplier){
				print(collected[collectedIndex] + " " + properties.itemsCollected);
				DoAction(collectedIndex);
				collectedIndex++;
				yield return null;
			}
			yield return null;
		}
	}
		
	public void Restart(){
		// The schedule starts again from its first entry.
		ind = 0;
		collectedIndex = 0;
		StartCoroutine(UpdateActions());
		return;
	}
	
	int ind;
	/// <summary>
	/// Appends one entry at ind and advances ind, so calls must come in threshold order. Past 400
	/// entries, the write to actions throws IndexOutOfRangeException.
	/// </summary>
	public void SetValue(int coll, LevelAction act, float val){
		collected[ind] = coll;
		actions[ind] = act;
		values[ind] = val;
		ind++;
	}
	
	public void EndCarInstantiation(){
		// Zeroes every per-kind cap, which leaves no kind any room for more cars.
		for(int i = 0; i < properties.maxNumberOfCars.Length; i++){
			properties.maxNumberOfCars[i] = 0;
		}
	}
	public void InstanstiateSomeCars(){	
		// Slot 0 is cars, 1 is segways and 2 is bikers, matching DoAction; after this call only 4
		// cars are allowed.
		properties.maxNumberOfCars[0] = 4;
		properties.maxNumberOfCars[1] = 0;
		properties.maxNumberOfCars[2] = 0;
		return;
	}
	
	public void DoAction(int i){
		// Guards slots 400 and above, which UpdateActions can reach because collected is 1000
		// long.
		if(i >= actions.Length){
			return;
		}
		LevelAction action = actions[i];
		if(action == LevelAction.None){
			return;
		}else if(action == LevelAction.SpeedModifier){
			properties.speedIncreasePerCollection = values[i];
		}else if(action == LevelAction.SetSpeed){
			properties.carSpeed = values[i];
		}else if(action == LevelAction.AddCars){
			// Add actions raise the current cap by the value, truncated to int; the Number actions
			// below replace the cap instead.
			properties.maxNumberOfCars[0] = (int)(properties.maxNumberOfCars[0] + values[i]);
		}else if(action == LevelAction.AddBikers){
			properties.maxNumberOfCars[2] = (int)(properties.maxNumberOfCars[2] + values[i]);
		}else if(action == LevelAction.AddSegways){
			properties.maxNumberOfCars[1] = (int)(properties.maxNumberOfCars[1] + values[i]);
		}else if(action == LevelAction.NumberOfCars){
			properties.maxNumberOfCars[0] = (int)values[i];
		}else if(action == LevelAction.NumberOfSegways){
			properties.maxNumberOfCars[1] = (int)values[i];
		}else if(action == LevelAction.NumberOfBikers){
			properties.maxNumberOfCars[2] = (int)values[i];
		}else if(action == LevelAction.NumberOfGarbage){
			properties.numberOfGarbage = (int)values[i];
		}else if(action == LevelAction.DistributeShield){
			// Shield and gun entries act at once through Level rather than changing properties.
			level.MakeShield();
		}else if(action == LevelAction.DistributeShieldEvery){
			properties.numberOfFoodsBeforeWeapon = (int)values[i];
		}else if(action == LevelAction.DistributeGun){
			// The float value is cast through int to a GunType, so a value of 2 gives the GunType
			// whose underlying value is 2.
			level.MakeGun((GunType)(int)values[i]);
		}
	}
	
	public void  Main(){
	}
}
