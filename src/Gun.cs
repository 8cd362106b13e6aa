/*
 * Arms a weapon for a set number of shots, which it fires on its own at a fixed interval from
 * pooled bullets, and then disarms both itself and the owning person. Arm picks the shot count by
 * game type and starts AutoFire. AutoFire calls Fire until the count runs out and then calls
 * DisArm. The serial number ties each coroutine to one arming, so re-arming silently retires older
 * bursts and timers.
 */
using System.Collections;
using UnityEngine;

public class Gun : MonoBehaviour
{
	public PrefabType bulletPrefabType = PrefabType.Bullet;
	private float lastFireTime;
	public float timeBetweenBullets;
	public Transform myTransform;
	public Person person;
	public GameObject bulletGO;
	/// <summary>
	/// Stays at -1 until Arm sets a count.
	/// </summary>
	private int bullets = -1;
	public float timeToLive = 5;
	public SkaterAnimation poseAnimation;
	public SkaterAnimation fireAnimation;
	public GunType type;
	public int serial = 0;
	public Transform secondaryFireTransform;
	public int armedBullets = 10;
	private Level level;
	private ItemAdapter bulletItemAdapter;
	
	public AudioClip sfx;

	
	public void Start() {
		myTransform = transform;
		level = Level.GetInstance();
	}
	
	public void Fire() {
		// The bullet takes the person's facing, not the gun's own rotation.
		bulletItemAdapter = level.prefabManager.Instantiate((int)bulletPrefabType, myTransform.position, person.item.myTransform.rotation);
		if (!bulletItemAdapter) {
			return;
		}
		((Item)bulletItemAdapter.item).bullet.Fire();
		
		if (secondaryFireTransform) {
			bulletItemAdapter = level.prefabManager.Instantiate((int)bulletPrefabType, 
			                                                    secondaryFireTransform.position, 
			                                                    secondaryFireTransform.rotation);
			// A missing second bullet still leaves the first one's shot counted.
			if (bulletItemAdapter) {
				((Item)bulletItemAdapter.item).bullet.Fire();
			}
		}

		if (sfx) {
			SoundSystem.Play(sfx, 0.5f);	
		}
			
		lastFireTime = Time.time;
		// One shot is counted per call, even when the secondary transform spawns a second bullet.
		bullets -= 1;
		
		level.person.skateboarder.Play(fireAnimation);

	}
	public void Die() {
		enabled=false;
	}
	
	public IEnumerator AutoFire() {
		int id = serial;
		// With 10 bullets this fires 10 times, the first shot one interval after Arm, and the
		// count reaches 0 on the last shot.
		while (bullets > 0) {
			yield return new WaitForSeconds(timeBetweenBullets);
			// A later Arm runs its own burst, so this one stops without disarming.
			if (id != serial) {
				yield break;
			}
			// A game-over ends the burst without disarming.
			if (level.gameState == GameState.Over) {
				yield break;
			}
			Fire();
		}	
		DisArm();
	}
	
	public void Arm() {
		// Bumping serial voids any OffTimer or AutoFire burst started for an earlier arming.
		serial+=1;
		// Any other game type keeps whatever count is left.
		switch (level.gameType) {
			case GameType.TimeBend:
			case GameType.Classic: {
				bullets = armedBullets;
				break;
			}
			case GameType.Blitz: {
				// Integer division: both 10 and 11 give 5.
				bullets = armedBullets/2;
				break;
			}
		}
		StartCoroutine(AutoFire());
	}
	
	public IEnumerator OffTimer(int id) {
		yield return new WaitForSeconds(timeToLive);
		// The id is the serial at the time the timer was started, so any later Arm cancels this
		// disarm.
		if (id == serial) {
			DisArm();
		}
	}
	
	public void DisArm() {
		person.DisArm();
		Die();
	}
}
