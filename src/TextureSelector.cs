/*
 * At Start, gives each listed material the menu texture at the index of the level's game type,
 * after logging that type.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureSelector : MonoBehaviour {
	
	public Texture[] menuTextures;
	public Material[] materialsToSwitch;
	
	private Level level;
	
	public void Start () {
		level = Level.GetInstance();
		UpdateTextures();
	}
	public void UpdateTextures () {
		print ("GameType  : " + level.gameType);
		foreach (Material mater in materialsToSwitch) {
			mater.mainTexture = menuTextures[(int) level.gameType];
		}
		
	}
}
