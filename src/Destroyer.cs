/*
 * Kills any car whose Item stays inside this trigger. For any other collider, with or without an
 * Item, it turns off physics collisions with this trigger, so that collider is not reported again.
 */
using UnityEngine;

[System.Serializable]
public class Destroyer : MonoBehaviour
{
	public Item item;
	private bool ignore= false;
	private Collider myCollider;
	public Transform maker;
	
	
	public void Start(){
		myCollider= this.collider;
	}
	
	public void OnTriggerStay(Collider collider){
		ignore = false;
		this.item= (Item)collider.GetComponent(typeof(Item));
		
		if (item) {
			switch(item.itemType){
				case ItemType.Car:
				item.car.Die();
				break;
				default:
				ignore= true;
				break;
			}
			if (!ignore) return; 
		}
		Physics.IgnoreCollision(myCollider, collider);
	}

	public void Main(){
	}
}
