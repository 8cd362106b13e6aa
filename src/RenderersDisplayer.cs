/*
 * Turns a set of mesh renderers on or off together, hiding them at Start unless autoHide is
 * cleared.
 */
using System;
using UnityEngine;

[Serializable]
public class RenderersDisplayer : MonoBehaviour {
	
	public GameObject baseObject;
	
	public MeshRenderer[] renderers;
	
	public bool autoHide = true;
	
	public void Start () {
		if (autoHide) Hide();
	}
	public void Hide () {
		foreach (MeshRenderer renderer in renderers) {
			renderer.enabled = false;
		}
	}
	public void Show () {
		foreach (MeshRenderer renderer in renderers) {
			renderer.enabled = true;
		}
	}
}
