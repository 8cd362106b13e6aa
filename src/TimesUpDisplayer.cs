/*
 * Holds a times-up renderer with show and hide entry points.
 */
using System;
using UnityEngine;

[Serializable]
public class TimesUpDisplayer : MonoBehaviour {
	
	public Renderer timesUpRenderer;
	
	public void ShowTimesUpLabel() {
	}
	public void HideTimesUpLabel() {
	}
}
