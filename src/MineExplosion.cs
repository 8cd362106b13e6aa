/*
 * A pooled blast that lasts timeToLive seconds and destroys in-use cars entering its sphere,
 * spawning a new blast at each car so that explosions chain. Activate resets the clock, takes an
 * id from a static counter and starts the animation and sound. Each chained blast inherits its
 * parent's id, so the achievement manager sees the whole chain as one explosion.
 */
using UnityEngine;

public class MineExplosion : MonoBehaviour
{
	
	public float timeToLive = 3;
	private float startTime;
	public Item item;
	public float originalSize;
	public float finalSize ;
	
	public float currentTime;
	public GameObject nextExplosionPrefab = null;

	private Level level;
	
	private Item otherItem = null;
	
	private Item explosionItem = null;
	
	private ItemAdapter itemAdapter;
	
	private SphereCollider coll;
	
	/// <summary>
	/// This counter is shared by all explosions; each Activate takes the next value.
	/// </summary>
	public static int exoplosionSerial = 0;
	
	public int explosionId;
	public UVAnimator uvAnimator;
	public AudioClip sfx = null;
	public Item createdItem = null;
	
	public void Start() {
		level = Level.GetInstance();
		startTime = Time.time;
		item = (Item) GetComponent(typeof(Item));
		item.itemType = ItemType.MineExplosion;
		item.mineExplosion = this;
		currentTime = 0;
		coll = (SphereCollider) GetComponent(typeof(SphereCollider));
		Deactivate();
	}
	
	public void Activate() {
		enabled = true;
		// The clock resets here, so a reused pooled blast gets its full lifetime.
		currentTime = 0;
		explosionId = exoplosionSerial;
		exoplosionSerial+=1;
		if (uvAnimator) {
			uvAnimator.Run();
		}
		if (sfx) {
			SoundSystem.Play(sfx, 1f, false, 1);	
		}
	}
	
	public void Deactivate() {
		enabled = false;
	}
	
	public void Update() {
		currentTime += Time.deltaTime;
		// With timeToLive 3, the blast dies in the first frame after 3 seconds have built up.
		if (currentTime > timeToLive) {
			Die();
		}
	}
	
	public void OnTriggerEnter(Collider other) {
		if (!other) {
			return;
		}
		otherItem = (Item) other.GetComponent(typeof(Item));
		if (!otherItem) {
			return;
		}
		
		// The item recorded as created by this blast is never hit by it.
		if (otherItem==createdItem) {
			return;
		}
		switch(otherItem.itemType) {
			case ItemType.Car: {
				// A car that another blast has already sent back to the pool is left alone.
				if (!otherItem.adapter.inUse) {
					break;
				}
				itemAdapter = level.prefabManager.Instantiate((int)PrefabType.MineExplosion, otherItem.myTransform.position, Quaternion.identity);
				if (!itemAdapter) {
					break;
				}
				explosionItem = (Item) itemAdapter.item; 
				explosionItem.mineExplosion.Activate();
				// This runs after Activate because Activate assigns a fresh id. If this blast is
				// 4, the child first gets 5 and is reset to 4, while the counter still moves on.
				explosionItem.mineExplosion.explosionId = explosionId;
				level.CollectItem(otherItem);
				if (otherItem.car) {					
					otherItem.car.Die();
				}
				
				// The car is reported after Die has run, tagged with the chain id.
				level.achievementManager.BombedCar(otherItem.car, explosionId);
				break;
			}
			default: break;
		}

	}
	
	public void Die() {
		Deactivate();
	    level.prefabManager.Destroy(item.adapter);		
	}
}
