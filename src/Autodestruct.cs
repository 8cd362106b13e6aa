/*
 * Destroys its own GameObject once time seconds have passed after Start.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Autodestruct : MonoBehaviour
{
	public float time;
	
	public void Start()
	{
		StartCoroutine (Kill ());
	}
	
	public IEnumerator Kill()
	{
		yield return new WaitForSeconds(time);
		Destroy(gameObject);
	}
}
