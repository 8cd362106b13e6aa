/*
 * Shows a reward mesh with an optional voice clip and an animation, then fades the material from
 * onMat toward offMat. Play picks both by index. Update, enabled only during Play's fade window,
 * drives the blend.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
	
[System.Serializable]
public class GreatReward : MonoBehaviour
{
	public Animation anim;
	AnimationClip clip;
	AnimationEvent fadeEvent;
	public float fadeStart;
	public float fadeTime;
	public Mesh[] meshes;
	public AudioClip[] sfx;
	public MeshFilter filter;
	public Material onMat;
	public Material offMat;
	Renderer mRenderer;
	public Level level;
	public GreatReward ()
	{
		fadeStart = 0.2f;
		fadeTime = 0.4f;
	}
	public void  Start (){
		clip = anim.clip;
		mRenderer = renderer;
		filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
		enabled = false;
		level = Level.GetInstance();
	}

	public IEnumerator  LateStart (){
		yield return new WaitForSeconds(4);
		StartCoroutine(Play(3));
	}

	float lerp;
	float startedToFade;
	public void  Update (){
		// Fraction of fadeTime since the fade began, clamped to 0..1: with fadeTime 0.4, 0.2
		// seconds in gives 0.5.
		lerp = Mathf.Clamp((Time.time - startedToFade)/fadeTime, 0, 1);
		mRenderer.material.Lerp(onMat,offMat,lerp);
	}

	public IEnumerator  Play (int n){
		// Nothing is shown unless the level is in the Play state.
		if (level.gameState != GameState.Play) yield break;
		while (anim.isPlaying) yield return null;
		anim.Rewind();
		yield return null;
		while (anim.isPlaying) yield return null;
		mRenderer.enabled = true;
		filter.mesh = meshes[n];
		if (sfx[n]) SoundSystem.PlayVox(sfx[n]);
		mRenderer.material = onMat;
		anim.Play();
		yield return new WaitForSeconds(fadeStart);
		startedToFade = Time.time;
		enabled = true;
		// The fade runs for one second after it starts, then the mesh is hidden and Update stops.
		yield return new WaitForSeconds(1);
		mRenderer.enabled = false;
		anim.Stop();
		enabled = false;
	}

	public void Main (){
	}
}
