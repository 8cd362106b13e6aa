/*
 * Tags the sibling Item as a road, links it back here, and registers it with the level.
 */
using System;
using UnityEngine;

[Serializable]
public class Road : MonoBehaviour {
	
	public Item item;
	
	public void Start () {
		item = (Item) GetComponent(typeof(Item));
		item.itemType = ItemType.Road;
		item.road = this;
		Level.instance.Register(item);
	}
}
