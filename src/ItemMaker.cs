/*
 * Spawner that takes pooled items from prefabManager by prefabType and places them at random
 * points inside one of several area transforms, avoiding the bounds of an optional mask renderer.
 * Each MainLoop run waits a random interval and starts one MakeItem; Maker.ItemDie starts the loop
 * again when items die.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemMaker : Maker
{
	public Renderer mask;
	public Transform[] avaliableAreas;
	public int randomArea;
	public bool weaponMaker= false;
	public int prefabType;
	private Vector3 tmpPosition;
	private ItemAdapter itemAdapter;
	
	public override void Start(){
		MakerStart();
		if (weaponMaker) level.RegisterWeaponMaker(this);
	}
	
	public override IEnumerator MainLoop(){
		// mainLoopRunning keeps a second loop from running at the same time.
		if (mainLoopRunning) yield break;
		mainLoopRunning = true;
		yield return null;
		// Starting from a maxAmount of -1, decrements give -2, -3 and so on, so this stop is never
		// reached.
		if (maxAmount== 0) yield break;
		yield return new WaitForSeconds(Random.Range(minInterval, maxInterval));
		StartCoroutine(MakeItem());
		mainLoopRunning = false;
	}	
	
	public IEnumerator MakeItem(){
		randomArea= Random.Range(0, avaliableAreas.Length);
		while (true){
			// Picks a point in the area's local unit square on x and z; a point inside the mask is
			// retried a frame later in the same area.
			tmpPosition = avaliableAreas[randomArea].TransformPoint(new Vector3(Random.Range(-0.5f, 0.5f), 0, Random.Range(-0.5f, 0.5f)));
			if (mask){
				if (mask.bounds.Contains(tmpPosition)){
					yield return null;
					continue;
				}
			}
			break;
		}
		liveItems+= 1;
		maxAmount-= 1;
		itemAdapter= level.prefabManager.Instantiate(prefabType);
		item= (Item)itemAdapter.item;
		item.myMaker= this;
		item.myTransform.position= tmpPosition;

		item.gameObject.SendMessage("Activate");
	}
	
	public override void Main ()	{
	}
}
