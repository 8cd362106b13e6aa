using UnityEngine;
using System.Collections;
using System;
using Boo.Lang;

[Serializable]
public class Loader : MonoBehaviour
{
	
	public Texture image;
	private bool ok = false;
	private bool ok2 = false;
	public void Start(){StartCoroutine(LateStart());}
	
	public IEnumerator LateStart(){
		ok = true;
		
		// ok is set first, so the image draws during the whole wait.
		yield return new WaitForSeconds(3);
		ok2 = true;
	}
	
	public void OnGUI(){
		if(ok){
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), image, ScaleMode.ScaleAndCrop, false, 0);
			if(ok2){
				Application.LoadLevel("level1");
				// This is cleared after the call, so LoadLevel is requested only once, even if
				// OnGUI runs again this frame.
				ok2 = false;
			}
		}
	}
	
	public void  Main(){
	}
}
