/*
 * Draws a full-screen image for three seconds, then loads the scene named level1.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang;

[Serializable]
public class Loader : MonoBehaviour
{
	
	public Texture image;
	private bool showImage = false;
	private bool loadNow = false;
	public void Start(){StartCoroutine(LateStart());}
	
	public IEnumerator LateStart(){
		showImage = true;
		
		// showImage is set first, so the image draws during the whole wait.
		yield return new WaitForSeconds(3);
		loadNow = true;
	}
	
	public void OnGUI(){
		if(showImage){
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), image, ScaleMode.ScaleAndCrop, false, 0);
			if(loadNow){
				Application.LoadLevel("level1");
				// Cleared at once because OnGUI runs several times a frame, so the load is
				// requested only once.
				loadNow = false;
			}
		}
	}
	
	public void  Main(){
	}
}
