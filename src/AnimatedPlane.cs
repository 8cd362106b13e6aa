/*
 * Declares an empty Update, so the component does nothing per frame.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimatedPlane : MonoBehaviour
{
	public void Update()
	{
	}
}
