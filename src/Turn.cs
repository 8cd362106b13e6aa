/*
 * Tags the sibling Item as a turn at Start.
 */
using System;
using UnityEngine;

[Serializable]
public class Turn : MonoBehaviour {
	
	public Item item;
	
	public void Start () {
		item = (Item) GetComponent(typeof(Item));
		item.itemType = ItemType.Turn;
      
	}
}
