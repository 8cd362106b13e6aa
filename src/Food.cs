using UnityEngine;

/// <summary>
/// A pooled pickup made by the FoodMaker: garbage, or a gun (gunType) that arms the person.
/// </summary>
[System.Serializable]
public class Food : MonoBehaviour
{
	public FoodType foodType;
	public GunType gunType;
	public Item item;
	private Level level;
	private Item otherItem;
	private ScoreTimer scoreTimer;
	private float timeToLive;
	
	public void Start() {
		level = Level.GetInstance();
		item = (Item) GetComponent(typeof(Item));
		item.itemType = ItemType.Food;
		item.food = this;
		scoreTimer = (ScoreTimer) GetComponent(typeof(ScoreTimer));
		if (scoreTimer) timeToLive = scoreTimer.timeToLive;
	}
	
	public void Activate() {
		if (foodType == FoodType.Food && GarbageManager.instance) {
			((MeshFilter) GetComponent(typeof(MeshFilter))).mesh = GarbageManager.instance.GimmeMesh();
		}
		// Each use from the pool gets a fresh countdown.
		if (scoreTimer) {
			scoreTimer.StopAllCoroutines();
			scoreTimer.timeToLive = timeToLive;
			scoreTimer.StartCoroutine(scoreTimer.ScoreDropLoop());
		}
	}
	
	public void OnTriggerEnter(Collider other) {
		otherItem = (Item) other.GetComponent(typeof(Item));
		if (!otherItem || otherItem.itemType != ItemType.Person) return;
		level.CollectItem(item);
		if (foodType == FoodType.Gun) otherItem.person.Arm(gunType);
		Die();
	}
	
	public void Die() {
		// Parked in the pool, it has nothing to leave.
		if (!item.adapter.inUse) return;
		item.ItemDie();
		level.prefabManager.Destroy(item.adapter);
	}
}
