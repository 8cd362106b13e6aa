/*
 * Spawns a copy of the assigned prefab at the origin and, one second later, starts that copy's UV
 * animation.
 */
using System.Collections;
using UnityEngine;

public class insTest : MonoBehaviour
{
	public GameObject ins;
	private UVAnimator uvAnim;

	public void Start() {
		// The field now points to the clone, so LateStart animates the instance.
		ins = (GameObject) Instantiate(ins, new Vector3(0,0,0), Quaternion.identity);
		StartCoroutine(LateStart());
	}
	
	public IEnumerator LateStart() {
		yield return new WaitForSeconds(1);
		uvAnim = (UVAnimator) ins.GetComponent(typeof(UVAnimator));
		uvAnim.Run();
	}
}
