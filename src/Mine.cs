/*
 * A pooled trap that, when a person's Item enters its trigger, switches that person to shielded
 * mode and removes itself.
 */
using UnityEngine;

public class Mine : MonoBehaviour
{
	public Item item;
	private Level level;
	
	private Item otherItem;
	
	public void Start() {
		level = Level.GetInstance();
		item = (Item) GetComponent(typeof(Item));
		item.mine = this;
	}
	
	public void OnTriggerEnter(Collider other) {
		if (!other) {
			return;
		}
		// Colliders without an Item, and items that are not persons, are ignored.
		otherItem = (Item) other.GetComponent(typeof(Item));
		if (!otherItem) {
			return;
		}
		switch(otherItem.itemType) {
			case ItemType.Person: {
				print(Time.time + " Trigg!");
				otherItem.person.ChangeMode(PersonMode.Shilded);
				Die();
				break;
			}
		}
	}
	
	public void Deactivate() {
		enabled = false;
	}
	
	public void Activate() {
		enabled = true;
		print("Activate!");
	}
	
	public void Die() {
	    // The item is told it is dying before the mine disables itself and returns to the pool.
	    item.ItemDie();
		Deactivate();
	    level.prefabManager.Destroy(item.adapter);		
	}
}
