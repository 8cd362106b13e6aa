/*
 * Looks up the attached AudioSource at startup and, five seconds later, clears its clip from a
 * coroutine.
 */
using UnityEngine;
using System.Collections;
    
[System.Serializable]
public class FreeMemTest : MonoBehaviour
{
	public AudioSource audioSource;
	public void  Start (){
		audioSource = GetComponent(typeof(AudioSource)) as AudioSource;
		StartCoroutine(FreeMem());
	}

	public IEnumerator  FreeMem (){
		yield return new WaitForSeconds(5);
		audioSource.clip = null;
		yield return null;
	}

	public void Main (){
	}
}
