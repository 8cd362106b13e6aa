using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a sprite sheet of columns x rows frames, left to right from the top row, by texture offset.
/// </summary>
[System.Serializable]
public class UVAnimator : MonoBehaviour
{
	public int columns = 4;
	public int rows = 4;
	public float framesPerSecond = 16;
	private Renderer myRenderer;
	private int serial;
	
	public void Start() {
		myRenderer = renderer;
	}
	
	public void Run() {
		serial++;
		StartCoroutine(Play(serial));
	}
	
	public IEnumerator Play(int s) {
		myRenderer.material.mainTextureScale = new Vector2(1f / columns, 1f / rows);
		for (int i = 0; i < columns * rows && s == serial; i++) {
			myRenderer.material.mainTextureOffset = new Vector2((i % columns) / (float)columns, 1 - (i / columns + 1) / (float)rows);
			yield return new WaitForSeconds(1 / framesPerSecond);
		}
	}
}
