using UnityEngine;
using System.Collections;

[System.Serializable]
public class Blinker : MonoBehaviour
{
	private Renderer myRenderer;
	
	public void Start() {
		myRenderer = renderer;
	}
	
	/// <summary>
	/// Flips the renderer 2n times, so it ends as it began.
	/// </summary>
	public void Play(int n) {
		StartCoroutine(Blink(n));
	}
	
	public IEnumerator Blink(int n) {
		for (int i = 0; i < n * 2; i++) {
			myRenderer.enabled = !myRenderer.enabled;
			yield return new WaitForSeconds(0.25f);
		}
	}
}
