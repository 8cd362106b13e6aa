/*
 * Shows a points label just below an item for one second, scaled to the orthographic size of the
 * UI camera.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PointsIndicator : MonoBehaviour {
	public Labeler labeler;
	
	private Level level;
	private Transform myTransform;
	private int serial;
	private Vector3 offScreen = new Vector3(0, 100, 0);
	public void Start () {
		myTransform = transform;
		myTransform.position = offScreen;
	}
	
	public void ShowPoints (int points, Item item) {
		if (!item) return;
		
		// Each call bumps serial, and a pending HidePoints hides the label only if no newer call
		// came. A label shown 0.5 seconds after another therefore stays for its full second.
		serial++;
		
		myTransform.position = item.myTransform.position + new Vector3(0,-3,0);
		myTransform.localScale = Vector3.one * labeler.uiCam.orthographicSize * 0.07f;
		
		labeler.number = points;
		labeler.RebuildMesh();
		
		StartCoroutine(HidePoints(serial));
	}
	public IEnumerator HidePoints (int x) {
		yield return new WaitForSeconds(1f);
		if (x == this.serial) {
			myTransform.position = offScreen;
		}
	}
	
	public void Main () {}
	
	
}
