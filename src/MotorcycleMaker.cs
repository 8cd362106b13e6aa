using UnityEngine;

/// <summary>
/// Makes segways or motorcycles (carType, which is also their pool slot) in its lane.
/// </summary>
[System.Serializable]
public class MotorcycleMaker : MonoBehaviour
{
	public Lane lane;
	public CarType carType = CarType.Motorcycle;
	private Level level;
	private ItemAdapter itemAdapter;
	
	public void Start() {
		level = Level.GetInstance();
	}
	
	public void CreateCar() {
		itemAdapter = level.prefabManager.Instantiate((int)carType, lane.instantiationPosition.position, lane.myTransform.rotation);
		if (!itemAdapter) return;
		Item item = (Item) itemAdapter.item;
		item.car.carType = carType;
		lane.AddItem(item);
		level.properties.numberOfCars[(int)carType]++;
		if (carType == CarType.Segway) level.lastSegwayItem = item;
		else level.lastMotorcycleItem = item;
	}
}
