/*
 * Base spawner: Start runs MakerStart, which caches the level and position and starts the
 * overridable MainLoop when runLoop is set. Items are created through CreateItem, which subclasses
 * may override. The base version instantiates prefab and sets itself as the item's maker, so
 * Item.ItemDie can call back ItemDie.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Maker : MonoBehaviour
{
	public GameObject prefab;
	public float minInterval= 3;
	public float maxInterval= 6;
	public int maxLiveItems= 7;
	public int liveItems= 0;
	public Vector3 instantiatePosition;
	public int maxAmount= -1;
	public float randomX;
	public Level level;
	
	public Transform myTransform;
	protected bool mainLoopRunning;
	protected Item item;
	protected GameObject go;
	private float originalX;
	public bool runLoop= true;

	public virtual void Start(){
		MakerStart();
	}
	
	public void MakerStart(){
		level= Level.GetInstance();
		instantiatePosition= transform.position;
		myTransform= transform;
		
		liveItems= 0;
		if (runLoop) StartCoroutine(MainLoop());
		originalX= myTransform.position.x;
	}
	
	public virtual IEnumerator MainLoop(){
		yield return null;
	}
	
	public virtual void CreateItem(Vector3 position){
		MakerCreateItem(position);
	}
	
	/// <summary>
	/// Sets the spawn point, then dispatches through the virtual CreateItem so an override decides
	/// how the item is built.
	/// </summary>
	public void MakerCreateItem (Vector3 position){
		instantiatePosition= position;
		CreateItem();
	}
	
	public virtual object CreateItem (){
		MonoBehaviour.print("dddd!");
		MakerCreateItem();
		return null;
	}
	
	public void MakerCreateItem (){		
		if (!prefab) {
			 MonoBehaviour.print("maker Prefab not working");
		}else{
			liveItems+= 1;
			maxAmount-=1;
			Vector3 position= instantiatePosition;
			// The maker is moved to the spawn position on the ground plane before spawning, so items
			// always appear at height zero.
			position.y= 0;
			myTransform.position= position;
			go= (GameObject)Instantiate(prefab, myTransform.position, Quaternion.identity);
			item= (Item)go.GetComponent(typeof(Item));
			if (item) item.myMaker= this;
		}
	}

	public void ItemDie(Item item){
		liveItems-= 1;
		// Restarts spawning only when no loop is running, runLoop is set and the live count is
		// below maxLiveItems; with the default cap of 7 and 7 live, a death leaves 6 and restarts
		// the loop.
		if (!mainLoopRunning && liveItems < maxLiveItems && runLoop) StartCoroutine(MainLoop());
	}
	
	public virtual void Main (){
	}
}
