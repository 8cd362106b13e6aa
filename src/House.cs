/*
 * Makes the object a house item: caches its collider and bounds, adds an Item of type House that
 * links back here, and swaps its rendered material on request.
 */
using UnityEngine;

[System.Serializable]
public class House : MonoBehaviour {
	public Collider myCollider;
	public Bounds myBounds;
	
	public Item item;
	public void Awake () {
		myCollider = collider;
		myBounds = myCollider.bounds;
	}
	
	public void Start () {
		item = (Item)gameObject.AddComponent(typeof(Item));
		item.itemType = ItemType.House;
		item.house = this;
		myBounds = (Bounds)collider.GetType().GetProperty("bounds").GetValue( collider, null);
	}
	
	public void SetMaterial (Material mat) {
		renderer.material = mat;
	}
	
	public void Main () {}
}
