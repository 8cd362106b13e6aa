/*
 * Lowers timeToLive by one every scoreDropTime seconds and sets a bar's height to match. When the
 * count runs out, it calls Die on the Food component.
 */
using UnityEngine;
using System.Collections;
    
[System.Serializable]
public class ScoreTimer : MonoBehaviour
{
	public Food food;
	public float scoreDropTime;
	public Transform barTransform;
	public float timeToLive;
	public ScoreTimer ()
	{
		scoreDropTime = 1;
		timeToLive = 10;
	}
	public void  Start (){
		food = GetComponent(typeof(Food)) as Food;
		StartCoroutine(ScoreDropLoop());
	}

	public IEnumerator  ScoreDropLoop (){
		Vector3 scale = default(Vector3);
		// With the default 10, ten steps run and the bar ends at height 0.
		while (timeToLive >= 1) {
			yield return new WaitForSeconds(scoreDropTime);
			timeToLive = timeToLive - 1;
			scale = barTransform.localScale;
			scale.y = timeToLive;
			barTransform.localScale = scale;
		}
		food.Die();
	}

	public void Main (){
	}
}
