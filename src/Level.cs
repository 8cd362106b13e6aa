/*
 * Runs one round of the game and holds the score, game state, timing and tuning references that
 * other scene objects reach through the static instance. Awake caches sibling components and the
 * scene's blocks and lanes, sets the state to Loading and starts the command coroutine. Play then
 * switches to Play, restarts food spawning and, in Blitz mode, starts a one-second countdown.
 * Every pickup goes through CollectItem, which sends food and cars to their handlers, adds points
 * scaled by the multiplier, raises car speed and reruns the command actions. A round ends in
 * GameOver, reached directly or after the Blitz TimesUp sweep, which saves a per-mode highscore in
 * PlayerPrefs and logs a time bucket; Restart resets the same fields for another round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Level : MonoBehaviour
{
	public GameType gameType;

	/// <summary>
	/// Set in Awake, so the static accessors only find a Level after one has woken, and the last
	/// Level to wake replaces any earlier one.
	/// </summary>
	public static Level instance;

	public Collider fingerCollider;

	public Transform relativeFinger;

	public Transform finger;

	public Block[] blocks;

	public Lane[] lanes;

	public GameObject personPrefab;

	public GameState gameState;

	public GuiScript guiScript;

	public PointsIndicator pointsIndicator;

	public LevelCommand levelCommand;

	public Labeler timeLabeler;

	public float sensitivity = 25f;

	/// <summary>
	/// Seconds left in Blitz mode, loaded from properties.blitzSetTimer by RunTimer and lowered
	/// once per second.
	/// </summary>
	public int blitzTimer = 0;

	/// <summary>
	/// The item most recently passed to CollectItem; the same item reported again straight after is
	/// ignored, so it scores only once.
	/// </summary>
	private Item lastCollected;

	private UnityScript.Lang.Array arr;

	public float speedVariant = 1f;

	public int score = 0;

	public Item lastCarItem;

	public Item lastSegwayItem;

	public Item lastMotorcycleItem;

	public int highscore;

	public Transform personTransform;

	public string version;

	public Road[] roads;

	public bool replay = false;

	public Blinker timesUpBlinker;

	public PrefabManager prefabManager;

	public Person person;

	/// <summary>
	/// Starts at properties.numberOfFoodsBeforeWeapon and drops by one for each plain food
	/// collected.
	/// </summary>
	private int weaponCounter;

	public Transform ballpark;

	public LevelProperties properties;

	public bool logged;

	public Camera mainCam;

	public Collider visibleArea;

	public CameraFollow cameraFollow;

	public float startTime;

	public float endTime;

	public Labeler scoreLabeler;

	public Labeler multiLabeler;

	public FoodMaker foodMaker;

	public AchievementManager achievementManager;

	public AudioClip highscoreVox;

	public int details;

	public bool carsCanInstantiate = true;

	public HighscoreManager highscoreManager;

	/// <summary>
	/// Keeps the highscore voice to at most one play per round; Restart clears it.
	/// </summary>
	private bool highscoreShouted;

	/// <summary>
	/// Mode prefix for event names, set by Play: empty for Classic, otherwise the mode name.
	/// </summary>
	public string m;

	private int tmpInt;

	private GameObject tmpPersonGO;

	private Person tmpPerson;

	/// <summary>
	/// The implicit bool test on a UnityEngine.Object is also false for a destroyed object, so a
	/// destroyed Level prints the warning and yields null too.
	/// </summary>
	public static Level GetInstance()
	{
		Level result;
		if (instance)
		{
			result = instance;
		}
		else
		{
			MonoBehaviour.print("No Level!!!!");
			result = null;
		}
		return result;
	}

	public static Collider FingerCollider()
	{
		return instance.fingerCollider;
	}

	/// <summary>
	/// Draws the bounds' footprint as a rectangle on the y = 0 plane from the min and max x and z
	/// corners, ignoring height; the lines show only in the editor's debug views.
	/// </summary>
	public static void DrawBounds(Bounds b, Color c)
	{
		Vector3 v = new Vector3(b.min.x, 0f, b.min.z);
		Vector3 v2 = new Vector3(b.max.x, 0f, b.min.z);
		Vector3 v3 = new Vector3(b.max.x, 0f, b.max.z);
		Vector3 v4 = new Vector3(b.min.x, 0f, b.max.z);
		Debug.DrawLine(v, v2, c);
		Debug.DrawLine(v2, v3, c);
		Debug.DrawLine(v3, v4, c);
		Debug.DrawLine(v4, v, c);
	}

	public void Awake()
	{
		Screen.showCursor = true;
		details = 5;
		// These components must be fetched first: properties is read below for weaponCounter, and
		// levelCommand must exist before its coroutine starts.
		properties = (LevelProperties)GetComponent(typeof(LevelProperties));
		prefabManager = (PrefabManager)GetComponent(typeof(PrefabManager));
		achievementManager = (AchievementManager)GetComponent(typeof(AchievementManager));
		instance = this;
		UnlockSelections();
		blocks = (Block[])UnityEngine.Object.FindObjectsOfType(typeof(Block));
		lanes = (Lane[])UnityEngine.Object.FindObjectsOfType(typeof(Lane));
		gameState = GameState.Loading;
		levelCommand = (LevelCommand)GetComponent(typeof(LevelCommand));
		// The coroutine runs on levelCommand rather than on this component.
		levelCommand.StartCoroutine(levelCommand.UpdateActions());
		MonoBehaviour.print(RuntimeServices.op_Addition("Version : ", version));
		weaponCounter = properties.numberOfFoodsBeforeWeapon;
		highscore = GetHighscore();
	}

	public int GetHighscore()
	{
		// The key is "HighScore" followed by the game type's text, so each mode keeps its own
		// best; 0 when nothing is saved.
		return PlayerPrefs.GetInt(RuntimeServices.op_Addition("HighScore", gameType), 0);
	}

	/// <summary>
	/// Returns the level to Loading without starting play; Play must be called again to begin the
	/// next round.
	/// </summary>
	public void Restart()
	{
		gameState = GameState.Loading;
		carsCanInstantiate = true;
		speedVariant = 1f;
		score = 0;
		AchievementManager.GetInstance().Restart();
		prefabManager.DestroyAll();
		properties.Restart();
		// Read after properties.Restart, so it takes whatever value that call leaves.
		weaponCounter = properties.numberOfFoodsBeforeWeapon;
		highscoreShouted = false;
		highscore = GetHighscore();
		levelCommand.Restart();
	}

	/// <summary>
	/// Example: highscore 250, score 240, x = 15 gives 255, which beats 250 while 250 is above 200,
	/// so the voice plays once. A stored highscore of 200 or less never triggers it.
	/// </summary>
	public void UpdateScore(int x, Item item)
	{
		score += x;
		scoreLabeler.SetScore(score);
		pointsIndicator.ShowPoints(x, item);
		if (!highscoreShouted && score > highscore && highscore > 200)
		{
			if (highscoreVox)
			{
				SoundSystem.PlayVox(highscoreVox);
			}
			highscoreShouted = true;
		}
	}

	public void Start()
	{
		MonoBehaviour.print("Level Start!");
		StartCoroutine(LateStart());
		speedVariant = 1f;
	}

	/// <summary>
	/// Waits 0.1 seconds after Start, then tells the OpenFeint singleton that loading has finished.
	/// </summary>
	public IEnumerator LateStart()
	{
		yield return new WaitForSeconds(0.1f);
		OpenFeint.singleton.finishLoad();
	}

	public void Play()
	{
		switch (gameType)
		{
		case GameType.Classic:
			m = string.Empty;
			break;
		case GameType.Blitz:
			m = "Blitz";
			break;
		case GameType.TimeBend:
			m = "TimeBend";
			break;
		}
		OpenFeint.singleton.logEvent(RuntimeServices.op_Addition(m, " Level.Play"));
		speedVariant = 1f;
		startTime = Time.time;
		gameState = GameState.Play;
		carsCanInstantiate = true;
		// Adding zero refreshes the score label and points indicator with the current score, which
		// is 0 after Restart.
		UpdateScore(0, null);
		person.ChangeMode(PersonMode.Normal);
		foodMaker.StartCoroutine(foodMaker.Restart());
		if (gameType == GameType.Blitz)
		{
			StartCoroutine(RunTimer());
		}
	}

	/// <summary>
	/// Example with blitzSetTimer 60: after 55 seconds the count reaches 5 and the blinker plays;
	/// at 0 TimesUp starts and the coroutine ends. If the state reaches Over first, the loop exits
	/// after its current wait and hides the label.
	/// </summary>
	public IEnumerator RunTimer()
	{
		blitzTimer = properties.blitzSetTimer;
		timeLabeler.Show();
		timeLabeler.SetScore(blitzTimer);
		while (gameState != GameState.Over)
		{
			yield return new WaitForSeconds(1f);
			blitzTimer--;
			timeLabeler.SetScore(blitzTimer);
			if (blitzTimer == 5)
			{
				timesUpBlinker.Play(8);
			}
			if (blitzTimer == 0)
			{
				StartCoroutine(TimesUp());
				timeLabeler.Hide();
				yield break;
			}
		}
		timeLabeler.Hide();
	}

	/// <summary>
	/// Runs when the countdown reaches zero. Spawning stops, then after one second every active
	/// Segway, then Car, then Motorcycle is collected and exploded, 0.2 seconds apart, so the sweep
	/// still scores. Each stage re-checks TimesUp, so a state change during the waits stops the
	/// sweep and skips GameOver.
	/// </summary>
	public IEnumerator TimesUp()
	{
		// Only acts when called during Play; in any other state the coroutine does nothing.
		if (gameState == GameState.Play)
		{
			carsCanInstantiate = false;
			gameState = GameState.TimesUp;
			guiScript.enabled = true;
			ItemAdapter adapter = null;
			yield return new WaitForSeconds(1f);
			if (gameState == GameState.TimesUp)
			{
				while (gameState == GameState.TimesUp)
				{
					// Each loop ends when no active item of that kind is left, or the state has
					// changed, so every pass must remove the item it returns or the loop never ends.
					adapter = prefabManager.GetMeAnActive((int)PrefabType.Segway);
					if (!adapter)
					{
						break;
					}
					CollectItem(adapter.item as Item);
					(adapter.item as Item).car.Explode();
					yield return new WaitForSeconds(0.2f);
				}
				while (gameState == GameState.TimesUp)
				{
					adapter = prefabManager.GetMeAnActive((int)PrefabType.Car);
					if (!adapter)
					{
						break;
					}
					CollectItem(adapter.item as Item);
					(adapter.item as Item).car.Explode();
					yield return new WaitForSeconds(0.2f);
				}
				while (gameState == GameState.TimesUp)
				{
					adapter = prefabManager.GetMeAnActive((int)PrefabType.Motorcycle);
					if (!adapter)
					{
						break;
					}
					CollectItem(adapter.item as Item);
					(adapter.item as Item).car.Explode();
					yield return new WaitForSeconds(0.2f);
				}
				// The closing wait and re-check let a state change made after the last explosion
				// cancel GameOver.
				yield return new WaitForSeconds(0.2f);
				if (gameState == GameState.TimesUp)
				{
					StartCoroutine(GameOver());
					person.Hide();
					yield return null;
				}
			}
		}
	}

	/// <summary>
	/// Only Road items trigger work: the road list is rebuilt by searching the whole scene each
	/// time one registers.
	/// </summary>
	public void Register(Item item)
	{
		switch (item.itemType)
		{
		case ItemType.Road:
			roads = (Road[])UnityEngine.Object.FindObjectsOfType(typeof(Road));
			break;
		}
	}

	public void LockSelections()
	{
		bool flag = false;
	}

	public void UnlockSelections()
	{
		bool flag = true;
	}

	public void RegisterWeaponMaker(Maker maker)
	{
	}

	public void RegisterPerson(Person p)
	{
		person = p;
	}

	/// <summary>
	/// Only Classic has a leaderboard id; every other mode gets an empty string.
	/// </summary>
	public string GetLeaderboardId()
	{
		switch (gameType)
		{
		case GameType.Classic:
			return "9";
		default:
			return string.Empty;
		}
	}

	public IEnumerator GameOver()
	{
		Screen.lockCursor = false;
		speedVariant = 1f;
		// Re-read from PlayerPrefs so the round is compared against the stored best, not a value
		// changed during play.
		highscore = GetHighscore();
		gameState = GameState.Over;
		guiScript.enabled = true;
		// Elapsed seconds since Play recorded startTime.
		endTime = Time.time - startTime;
		OpenFeint.singleton.logEvent("Level.PersonDied");
		yield return new WaitForSeconds(1f);
		HandleAchievements();
		carsCanInstantiate = true;
		// A new best is saved under the per-mode key and posted socially with text chosen by mode.
		if (score > highscore)
		{
			highscore = score;
			PlayerPrefs.SetInt(RuntimeServices.op_Addition("HighScore", gameType), score);
			switch (gameType)
			{
			case GameType.TimeBend:
				OpenFeint.singleton.postSocial(RuntimeServices.op_Addition(RuntimeServices.op_Addition("is playing Eco-Punk Time Bend mode on the iPhone - “This game is INSANE! I just got up to ", score), ", Beat that punk!”"));
				break;
			case GameType.Classic:
				OpenFeint.singleton.postSocial(RuntimeServices.op_Addition(RuntimeServices.op_Addition("is playing Eco-Punk on the iPhone - “This game is INSANE! I just got up to ", score), ", Beat that punk!”"));
				break;
			case GameType.Blitz:
				OpenFeint.singleton.postSocial(RuntimeServices.op_Addition(RuntimeServices.op_Addition("is playing Eco-Punk Blitz on the iPhone - “This game is INSANE! I just got up to ", score), ", Beat that punk!”"));
				break;
			}
		}
		// Example: endTime 45 falls through to the "< 50 secs" event, prefixed with the mode; a
		// round of 360 seconds or more logs no duration event.
		if (endTime < 10f)
		{
			OpenFeint.singleton.logEvent(RuntimeServices.op_Addition(m, " Level.PersonDied < 10 secs"));
		}
		else if (endTime < 20f)
		{
			OpenFeint.singleton.logEvent(RuntimeServices.op_Addition(m, " Level.PersonDied < 20 secs"));
		}
		else if (endTime < 30f)
		{
			OpenFeint.singleton.logEvent(RuntimeServices.op_Addition(m, " Level.PersonDied < 30 secs"));
		}
		else if (endTime < 40f)
		{
			OpenFeint.singleton.logEvent(RuntimeServices.op_Addition(m, " Level.PersonDied < 40 secs"));
		}
		else if (endTime < 50f)
		{
			OpenFeint.singleton.logEvent(RuntimeServices.op_Addition(m, " Level.PersonDied < 50 secs"));
		}
		else if (endTime < 60f)
		{
			OpenFeint.singleton.logEvent(RuntimeServices.op_Addition(m, " Level.PersonDied < 60 secs"));
		}
		else if (endTime < 90f)
		{
			OpenFeint.singleton.logEvent(RuntimeServices.op_Addition(m, " Level.PersonDied < 90 secs"));
		}
		else if (endTime < 120f)
		{
			OpenFeint.singleton.logEvent(RuntimeServices.op_Addition(m, " Level.PersonDied < 120 secs"));
		}
		else if (endTime < 150f)
		{
			OpenFeint.singleton.logEvent(RuntimeServices.op_Addition(m, " Level.PersonDied < 150 secs"));
		}
		else if (endTime < 180f)
		{
			OpenFeint.singleton.logEvent(RuntimeServices.op_Addition(m, " Level.PersonDied < 180 secs"));
		}
		else if (endTime < 240f)
		{
			OpenFeint.singleton.logEvent(RuntimeServices.op_Addition(m, " Level.PersonDied < 240 secs"));
		}
		else if (endTime < 300f)
		{
			OpenFeint.singleton.logEvent(RuntimeServices.op_Addition(m, " Level.PersonDied < 300 secs"));
		}
		else if (endTime < 360f)
		{
			OpenFeint.singleton.logEvent(RuntimeServices.op_Addition(m, " Level.PersonDied < 360 secs"));
		}
		else
		{
			yield return null;
		}
	}

	/// <summary>
	/// Setting the Pause state also makes CollectItem ignore pickups until the state changes.
	/// </summary>
	public void Pause()
	{
		gameState = GameState.Pause;
		guiScript.enabled = true;
		Screen.lockCursor = false;
	}

	public void MuteClick()
	{
		guiScript.MuteClick();
	}

	public void HandleAchievements()
	{
		AchievementManager.GetInstance().UpdateAchievements();
	}

	/// <summary>
	/// Example: with properties.multiplier 3, each accepted item adds 3 points and one speed step.
	/// Items are accepted only in Play and TimesUp, and not when the same item arrives twice in a
	/// row.
	/// </summary>
	public void CollectItem(Item item)
	{
		if ((gameState != GameState.Play) && (gameState != GameState.TimesUp))
		{
			return;
		}
		if (item == lastCollected)
		{
			return;
		}
		lastCollected = item;
		// Only Food and Car items have handlers; other item types still count, score and speed up
		// cars.
		switch (item.itemType)
		{
		case ItemType.Food:
			CollectFood(item.food);
			break;
		case ItemType.Car:
			CollectCar(item.car);
			break;
		}
		properties.itemsCollected++;
		UpdateScore(1 * properties.multiplier, item);
		UpdateSpeed();
		levelCommand.StartCoroutine(levelCommand.UpdateActions());
	}

	/// <summary>
	/// Speed grows linearly per item: an increase of 0.1 with difficultyMultiplier 2 adds 0.2 to
	/// carSpeed.
	/// </summary>
	public void UpdateSpeed()
	{
		properties.carSpeed += properties.speedIncreasePerCollection * levelCommand.difficultyMultiplier;
	}

	/// <summary>
	/// Every food is reported to achievements, but only FoodType.Food raises the food count and
	/// lowers weaponCounter.
	/// </summary>
	private void CollectFood(Food food)
	{
		achievementManager.FoodCollected(food);
		switch (food.foodType)
		{
		case FoodType.Food:
			properties.foodCollected++;
			weaponCounter--;
			break;
		}
	}

	public void MakeShield()
	{
		foodMaker.MakeSpecialItem((int)PrefabType.Shield);
	}

	/// <summary>
	/// Any other gun type makes nothing.
	/// </summary>
	public void MakeGun(GunType gunType)
	{
		if (gunType == GunType.Pistol)
		{
			foodMaker.MakeSpecialItem((int)PrefabType.Pistol);
		}
		else if (gunType == GunType.MiniGun)
		{
			foodMaker.MakeSpecialItem((int)PrefabType.MiniGun);
		}
		else if (gunType == GunType.DoubleMiniGun)
		{
			foodMaker.MakeSpecialItem((int)PrefabType.DoubleMiniGun);
		}
	}

	/// <summary>
	/// Counts the car as exploded and notifies achievements and the person; the explosion itself is
	/// triggered by the caller, as in TimesUp.
	/// </summary>
	private void CollectCar(Car car)
	{
		achievementManager.CarCollected(car);
		person.CarCollected();
		properties.carsExploded++;
	}

	public void Main()
	{
	}
}
