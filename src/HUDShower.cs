using UnityEngine;
using System.Collections;

[System.Serializable]
public class HUDShower : MonoBehaviour {
	public Renderer[] renderers;
	public float timeFromStart = 2;
	private float startTime;
	private Level level;
	public void Start () { 
		level = Level.GetInstance();
	}
	
	public void Update () {
		// Waits for the first frame outside the Loading and Start states, then shows renderers
		// after timeFromStart seconds.
		if (level.gameState == GameState.Start || level.gameState == GameState.Loading) return;
		
		startTime = Time.time;
		StartCoroutine(ShowHUD());
		
		// Disabled so Update cannot start the coroutine twice before the component is destroyed.
		enabled = false;
	}
	public IEnumerator ShowHUD() {
		yield return new WaitForSeconds(timeFromStart);
		foreach (Renderer x in renderers) x.enabled = true;
		Destroy(this);
	}
	
	public void Main () {}
}
