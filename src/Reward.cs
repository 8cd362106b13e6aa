/*
 * Marks the sibling Item as a reward; activating it starts the UV animation and, when killTime is
 * positive, destroys the item's adapter after that many seconds.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Reward : MonoBehaviour {
	
	public Item item;
	public UVAnimator uvAnimator;
	
	public float killTime = 0;
	
	private Level level;
	
	public void Start () {
		item = (Item) GetComponent(typeof(Item));
		item.reward = this;
		item.itemType = ItemType.Reward;
		level = Level.GetInstance();
	}
	public IEnumerator Activate () {
		yield return null;
		enabled = true;
		if (uvAnimator) uvAnimator.Run();
		if (killTime >0 ) StartCoroutine(Kill());
		yield return null;
	}
	public IEnumerator Kill () {
		yield return new WaitForSeconds(killTime);
		level.prefabManager.Destroy(item.adapter);
		yield return null;
	}
}
