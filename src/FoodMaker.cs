using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps the food areas filled with garbage during each round and drops the special pickups there.
/// </summary>
[System.Serializable]
public class FoodMaker : ItemMaker
{
	private int round;
	
	public override void Start() {
		// Restart does all the making, so the maker's own loop stays off.
		runLoop = false;
		MakerStart();
	}
	
	/// <summary>
	/// Clears the last round's garbage, then tops it up to numberOfGarbage, one item a frame, until the
	/// next Restart.
	/// </summary>
	public IEnumerator Restart() {
		int thisRound = ++round;
		ItemAdapter adapter;
		while ((adapter = level.prefabManager.GetMeAnActive(prefabType))) level.prefabManager.Destroy(adapter);
		liveItems = 0;
		while (thisRound == round) {
			if (liveItems < level.properties.numberOfGarbage) yield return StartCoroutine(MakeItem());
			else yield return null;
		}
	}
	
	public void MakeSpecialItem(int slot) {
		StartCoroutine(MakeSpecial(slot));
	}
	
	public IEnumerator MakeSpecial(int slot) {
		Transform area = avaliableAreas[Random.Range(0, avaliableAreas.Length)];
		Vector3 position = area.TransformPoint(new Vector3(Random.Range(-0.5f, 0.5f), 0, Random.Range(-0.5f, 0.5f)));
		while (mask && mask.bounds.Contains(position)) {
			yield return null;
			position = area.TransformPoint(new Vector3(Random.Range(-0.5f, 0.5f), 0, Random.Range(-0.5f, 0.5f)));
		}
		ItemAdapter adapter = level.prefabManager.Instantiate(slot);
		if (!adapter) yield break;
		item = (Item) adapter.item;
		item.myTransform.position = position;
		item.gameObject.SendMessage("Activate");
	}
}
