/*
 * Shows or hides this object's renderer and can blink it every 0.1 s; a counter bumped by each
 * SetShield call stops any blink loop started before it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShieldRenderer : MonoBehaviour
{
	private Renderer myRenderer;
	private int serial;
	
	public void Start() {
		myRenderer = renderer;
		SetShield(false);
	}
	
	public void SetShield(bool on) {
		// Also ends a running Blink.
		serial++;
		myRenderer.enabled = on;
	}
	
	public void Blink() {
		StartCoroutine(Blinking(serial));
	}
	
	public IEnumerator Blinking(int s) {
		while (s == serial) {
			myRenderer.enabled = !myRenderer.enabled;
			yield return new WaitForSeconds(0.1f);
		}
	}
}
