using UnityEngine;

/// <summary>
/// A pooled vehicle riding its lane; numberOfCars[carType] counts the live ones of its kind.
/// </summary>
[System.Serializable]
public class Car : MonoBehaviour
{
	public CarType carType;
	public Lane lane;
	public Item nextItemInLane;
	public Item previousItemInLane;
	public Item item;
	private Level level;
	private ItemAdapter itemAdapter;
	
	public void Start() {
		level = Level.GetInstance();
		item = (Item) GetComponent(typeof(Item));
		item.itemType = ItemType.Car;
		item.car = this;
	}
	
	public void Explode() {
		itemAdapter = level.prefabManager.Instantiate((int)PrefabType.MineExplosion, item.myTransform.position, Quaternion.identity);
		if (itemAdapter) {
			((Item) itemAdapter.item).mineExplosion.createdItem = item;
			((Item) itemAdapter.item).mineExplosion.Activate();
		}
		Die();
	}
	
	public void Die() {
		// A car already back in the pool has nothing left to leave.
		if (!item.adapter.inUse) return;
		item.ItemDie();
		if (nextItemInLane) nextItemInLane.car.previousItemInLane = previousItemInLane;
		if (previousItemInLane) previousItemInLane.car.nextItemInLane = nextItemInLane;
		if (lane && lane.lastItem == item) lane.lastItem = nextItemInLane;
		if (lane && lane.lastItemBeforeStopper == item) lane.lastItemBeforeStopper = previousItemInLane;
		nextItemInLane = null;
		previousItemInLane = null;
		level.properties.numberOfCars[(int)carType]--;
		level.prefabManager.Destroy(item.adapter);
	}
}
