/*
 * Spawns person prefabs at the maker's transform, one per random wait between minInterval and
 * maxInterval, until maxAmount reaches zero.
 */
using UnityEngine;
using System.Collections;

[System.Serializable] 
public class PersonMaker : Maker
{
	
	public Person person;
	
	public override void Start (){
		MakerStart();
	}
	public override IEnumerator MainLoop (){
		if(prefab) {
			mainLoopRunning=true;	
		 }else yield break;
		// CreatePerson lowers maxAmount before its first yield; a negative start never reaches
		// zero, so spawning never ends.
		while(maxAmount!=0){
			yield return new WaitForSeconds(Random.Range(minInterval, maxInterval));
			
			StartCoroutine(CreatePerson());
		}
		
	}
	
	
	public IEnumerator  CreatePerson (){
		if(!prefab) {
			print ("maker Prefab not working" );
			yield break;	
		}
		liveItems++;
		maxAmount--;
		go = (GameObject) MonoBehaviour.Instantiate(prefab,myTransform.position, myTransform.rotation);
		
		item = (Item) go.GetComponent(typeof(Item));
		
		if(item )item.myMaker = this;
		
		yield return null;
	}
	
	public override void Main (){}
}
