using UnityEngine;
using System.Collections;

/// <summary>
/// Puts a pooled car at its lane's instantiation position and hands it to the lane.
/// </summary>
[System.Serializable]
public class CarMaker : MonoBehaviour
{
	public Lane lane;
	private Level level;
	private ItemAdapter itemAdapter;
	
	public void Start() {
		level = Level.GetInstance();
	}
	
	public IEnumerator CreateCar(Item lastCar) {
		itemAdapter = level.prefabManager.Instantiate((int)PrefabType.Car, lane.instantiationPosition.position, lane.myTransform.rotation);
		// An empty pool makes nothing; CarControl tries again 0.1 s later.
		if (!itemAdapter) yield break;
		Item item = (Item) itemAdapter.item;
		item.car.carType = CarType.Car;
		lane.AddItem(item);
		level.properties.numberOfCars[(int)CarType.Car]++;
		level.lastCarItem = item;
	}
}
