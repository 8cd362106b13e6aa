/*
 * A moving strip that carries items: each frame it translates forward at the level's effective car
 * speed. Items added to it become its children and so move with it, and added cars are linked into
 * a chain through nextItemInLane and previousItemInLane.
 */
using UnityEngine;

[System.Serializable]
public class Lane : MonoBehaviour
{
	public float speed = 3;
	public float lastCarTime;
	public Transform stopper;
	public Transform goer;
	public Transform myTransform;
	public Transform instantiationPosition;
	public Item lastItem = null;
	public Item lastItemBeforeStopper = null;
	public Item item;
	public Level level;
	
	public void Start() {
		level= Level.GetInstance();
		item= (Item)GetComponent(typeof(Item));
		item.itemType= ItemType.Lane;
		item.lane= this;
		myTransform= transform;
	}
	
	public void Update(){
		speed= level.properties.carSpeed * level.speedVariant;
		myTransform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
	
	public void AddItem(Item item){
		if (!item) return;
		if (!item.myTransform) return;
		item.myTransform.parent= myTransform;
		lastCarTime= Time.time;
		if (item.car) {
			if (lastItem) lastItem.car.previousItemInLane= item;
			item.car.lane= this;
			item.car.nextItemInLane= lastItem;
			lastItem= item;
			// This slot is filled only when empty, and nothing here clears it.
			if (!lastItemBeforeStopper) lastItemBeforeStopper= item;
		}
	}
	
	public bool IsCrossing(Lane otherLane){
		if (!otherLane) return false;
		// Returns false only for a null lane or one rotated 180 degrees from this one after
		// rounding; angles of 0 or 90 give true.
		return !(Mathf.Round(Quaternion.Angle(myTransform.rotation, otherLane.myTransform.rotation)) == 180);
	}
	
	public void Main()	{
	}
}
