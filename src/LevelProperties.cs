/*
 * Holds a level's tunable settings and running counters, which LevelCommand reads and changes
 * during play; Start and Restart zero the counters and the per-kind car counts but leave the
 * tuning values as set.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class LevelProperties : MonoBehaviour
{
	public int numberOfFoodsBeforeWeapon = 10;
	public GameObject[] gunPrefabs;
	public int maxSpeed = 30;
	public int multiplier = 1;
	/// <summary>
	/// Written as 05e-2f, which is 0.05.
	/// </summary>
	public float speedFactor = 05e-2f;
	public float initialCarSpeed = 10;
	public float carSpeed;
	public int maxDifficultyFood = 30;
	public int foodCollected = 0;
	public int carsExploded = 0;
	public float difficulty = 0.1f;
	public float timeCounter = 0;
	public float mostDifficultTime;
	public int[] numberOfCars;
	public int numberOfGarbage = 20;
	/// <summary>
	/// Per-kind caps, indexed as LevelCommand writes them: 0 for cars, 1 for segways, 2 for bikers.
	/// </summary>
	public int[] maxNumberOfCars;
	public int blitzSetTimer = 60;
	public int scoreForExplodingCar = 5;
	public int scoreForCollectingFood = 1;

	public float streakInterval = 1;
	public float speedIncreasePerCollection;
	public int itemsCollected;
	public bool activated = true;

	public void Start(){Restart();}
	public void Restart(){
		difficulty = 0.1f;
		itemsCollected = 0;
		carsExploded = 0;
		foodCollected = 0;
		for(int i = 0;i < numberOfCars.Length;i++){
			numberOfCars[i] = 0;
		}
	}
	
	public void Main(){
	}
}
