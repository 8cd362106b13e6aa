/*
 * Tags one pooled copy with its type row i and slot column j in the manager's grids, plus an
 * in-use flag and its cached transform.
 */
using UnityEngine;

public class ItemAdapter : MonoBehaviour {
	public int i;
	public int j;
	
	public PrefabManager manager;
	
	public bool inUse;
	
	public Transform myTransform;
	
	public MonoBehaviour item;
	
	// Use this for initialization
	void Start () {
		// performance by chaching
		myTransform = transform;
		
		item = GetComponent ("Item") as MonoBehaviour;
	}
	
	public void Set(int i1,int j1,PrefabManager man) {
		i = i1;
		j = j1;
		manager =  man;
	}
}
