/*
 * Keeps a fixed pool of prefab copies per type so they can be reused. Awake builds every copy up
 * front, parks it off-screen and tags it with an ItemAdapter holding its type and slot.
 * Instantiate marks the first free slot as used and counts it in inUse. Destroy reverses this and
 * returns the copy to its parking spot.
 */
using UnityEngine;

public class PrefabManager : MonoBehaviour {
	public GameObject[,] instances;
	public GameObject[] prefabs ;
	public int[] amounts;
	public Vector3 offScreen;
	
	public ItemAdapter[,] itemAdapters;
	public int[] inUse;

	ItemAdapter[] tempAdapters;

	ItemAdapter adapter;
	

	// Use this for initialization
	void Awake () {
		print(Time.time + " Start!!!!");
		inUse = new int[amounts.Length];
		for(int i=0; i<amounts.Length; i++) {
			instances = new GameObject[amounts.Length,40];
			itemAdapters = new ItemAdapter[amounts.Length,40];
			
			inUse[i]=0;
		}
		
		for(int i=0; i<amounts.Length; i++) {
			// amounts[i] must be at most 40, the second dimension of both grids.
			for(int j=0; j<amounts[i]; j++) {
				// Each copy gets its own parking spot: type 1, slot 2 lands at offScreen plus (20,
				// 10, 0).
				instances[i,j] = Instantiate(prefabs[i], offScreen + new Vector3(j*10,i*10,0), Quaternion.identity) as GameObject;
				itemAdapters[i,j] = instances[i,j].AddComponent("ItemAdapter") as ItemAdapter;
				itemAdapters[i,j].Set(i,j, this);
			}
			
		}
		
		// Room for all 40 slots of a type and the closing null.
		tempAdapters = new ItemAdapter[40 + 1];


	}
	
	public void DestroyAll() {
		for(int i=0; i<amounts.Length; i++) {
			for(int j=0; j<amounts[i]; j++) {
				if(itemAdapters[i,j].inUse) {Destroy(itemAdapters[i,j]);}
			}
		}
		
	}
		
	public ItemAdapter Instantiate(int type) {
		// Slots are scanned in order, so the lowest free slot is reused first; the result is null
		// once all amounts[type] slots are taken.
		for(int i=0; i<amounts[type]; i++) {
			if(!itemAdapters[type,i].inUse) {
				itemAdapters[type,i].inUse = true;
				inUse[type] ++;
				return itemAdapters[type,i];
			}
		}
		return null;
	}
	
	public ItemAdapter Instantiate(int type, Vector3 position, Quaternion rotation) {
		adapter = Instantiate(type);
		// Null here means the pool for this type is exhausted.
		if(!adapter) {return null;}
		adapter.myTransform.position = position;
		adapter.myTransform.rotation = rotation;
		
		return adapter;
	}
	
	public void Destroy(ItemAdapter adapter) {
		//Hide
		if(!adapter) {return;}
		inUse[adapter.i] --;
		adapter.inUse = false;
		// Detaching keeps the parked copy from following its former parent around.
		if(adapter.myTransform.parent) {
			adapter.myTransform.parent = null;
		}
		adapter.myTransform.position = offScreen + new Vector3(adapter.j*10,adapter.i*10,0);
	}
	
	/// <summary>
	/// The result is one shared array, overwritten by the next call. It ends at the first null.
	/// </summary>
	public ItemAdapter[] GetActiveAdapters(int i) {
		int j = 0;
		for(int k=0; k<amounts[i]; k++) {
			if(itemAdapters[i,k].inUse) {
				tempAdapters[j]=itemAdapters[i,k];
				j++;
			}
		}
		// Callers read up to this null; entries left past it by earlier calls are not cleared.
		tempAdapters[j] = null;
		return tempAdapters;
	}
	
	public ItemAdapter GetMeAnActive(int type) {
		for(int i=0; i<amounts[type]; i++) {
			if(itemAdapters[type,i].inUse) {
				return itemAdapters[type,i];
			}
		}
		
		return null;
	}
	
	public void KillEmAll() {
		for(int i=0; i<amounts.Length; i++) {
			for(int j=0; j<amounts[i]; j++) {
				if(itemAdapters[i,j].inUse) {Destroy(itemAdapters[i,j]);}
			}
		}
		
	}
}
