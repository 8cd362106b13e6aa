/*
 * A component whose only per-frame update does nothing.
 */
using UnityEngine;

[System.Serializable]
public class SpriteMaker : MonoBehaviour {
	public void Update () {
	}
	
	public void Main () {}
}
