/*
 * Gathers meshes from child MeshFilters into one array, then hands them out in turn through a
 * static instance that Start assigns.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
	
[System.Serializable]
public class GarbageManager : MonoBehaviour
{
	public Mesh[] meshes;
	Array array;
	bool ready;
	public GarbageManager ()
	{
		ready = false;
		meshIndex = -1;
	}
	public static GarbageManager instance;
	public static GarbageManager GetInstance (){
		if (!instance) print("No Instance of Garbage Manager present");
		return instance;
	}

	public void  Start (){
		instance = this;
		ready = true;
	}

	public bool  IsReady (){
		return ready;
	}

	public IEnumerator  Index (){
		array = new Array();
		while (true) {
			// Destroy is deferred to the end of the frame, so the yield lets each filter's object
			// go before the next lookup.
			MeshFilter mf = GetComponentInChildren(typeof(MeshFilter)) as MeshFilter;
			if (!mf) break;
			array.Push(mf.mesh);
			Destroy(mf.gameObject);
			yield return null;
		}
		meshes = (array.ToBuiltin(typeof(Mesh)) as Mesh[]);
		ready = true;
	}

	int meshIndex;
	public Mesh GimmeMesh (){
		// Starting from -1, the index wraps: with three meshes, calls return 0, 1, 2, 0.
		meshIndex = (meshIndex != meshes.Length - 1)? meshIndex + 1 : 0;
		return meshes[meshIndex];
	}

	public void Main (){
	}
}
