/*
 * Shows just one of several proxy renderers, chosen by slicing the object's Y rotation into equal
 * arcs; HideProxies turns them all off.
 */
using UnityEngine;
using System;

[System.Serializable]
public class IsoProxifier : MonoBehaviour
{
	public MeshRenderer[] renderers;
	private float myYRotation;
	private Transform myTransform;
	private int index;
	private int units= 90;
	
	public void Start(){
		myTransform= transform;
		units= 360 / renderers.Length;
	}
	
	public void UpdateProxies(){
		myYRotation= myTransform.rotation.eulerAngles.y;
		// With 4 renderers units is 90, so a yaw of 200 degrees gives index 2.
		index= (int)(Mathf.Abs(myYRotation/units));
		for (var i= 0; i<renderers.Length; i++){
			renderers[i].enabled= i == index;
		}
	}
	
	public void HideProxies(){
		for (var i= 0; i<renderers.Length; i++){
			renderers[i].enabled= false;
		}		
	}	
	
	public void Main(){
	}
}
