/*
 * Holds a social platform reference and defines no other behaviour.
 */
using UnityEngine;

[System.Serializable]
public class HighscoreManager : MonoBehaviour {
	public SocialPlatform platform;
	
	
	public void Main () {}
}
