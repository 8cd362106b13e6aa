/*
 * Draws a health bar each GUI pass; health 5 of maxHealth 10 gives 50 pixels.
 */
using System;
using UnityEngine;

[Serializable]
public class Health : MonoBehaviour {
	
	public Texture image;
	public float health = 10;
	public float maxHealth = 10;
	
	public void OnGUI () {
		GUI.DrawTexture(new Rect(10,10,100 * health / maxHealth,20),image);
	}
}
