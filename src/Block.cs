using UnityEngine;

/// <summary>
/// Raised ground the person can ride onto; myRect is its x/z extent, house the house standing on it.
/// </summary>
[System.Serializable]
public class Block : MonoBehaviour
{
	public House house;
	public Rect myRect;
	public Item item;
	
	public void Start() {
		item = (Item) GetComponent(typeof(Item));
		item.itemType = ItemType.Block;
		item.block = this;
		if (!house) house = (House) GetComponentInChildren(typeof(House));
		Bounds bounds = collider.bounds;
		myRect = new Rect(bounds.min.x, bounds.min.z, bounds.size.x, bounds.size.z);
	}
}
